/*
 * Callback contract that is handed a finished result, whose type is constrained to implement
 * Result.
 */
using UnityEngine;
namespace Com.Google.Android.Gms.Common.Api {
    public interface ResultCallback<R> where R : Result {
		void onResult (R arg_Result_1);
	}
}
