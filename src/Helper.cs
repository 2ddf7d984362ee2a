/*
 * Declares an empty component with no fields or methods.
 */
using Holoville.HOTween;
using UnityEngine;

public class Helper : MonoBehaviour {

}
