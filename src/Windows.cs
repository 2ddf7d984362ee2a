/*
 * Returns the first loaded object of type T, inactive ones included, so hidden windows are found.
 */
using UnityEngine;

public class Windows
{
	public static T GetWindow<T> () where T: Object
	{
		T[] a = Resources.FindObjectsOfTypeAll (typeof(T)) as T[];
		return a[0];
	}
}
