/*
 * Contract for an API result object that can report its Status; ResultCallback and the stats load
 * result build on it.
 */
using UnityEngine;
namespace Com.Google.Android.Gms.Common.Api {
    public interface Result {
        //
        // Methods
        //
       
        Status getStatus();
	}
}
