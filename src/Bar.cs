/*
 * Records a RectTransform's anchors and anchored position at Start so that ResetPosition can
 * restore them later.
 */
using Holoville.HOTween;
using UnityEngine;

public class Bar : MonoBehaviour {
    public Vector2 anMin;
    public Vector2 anMax;
    public Vector2 pos;

    void Start() {
        var rect = GetComponent<RectTransform>();
        anMax = rect.anchorMax;
        anMin = rect.anchorMin;
        pos = rect.anchoredPosition;
    }

    /// <summary>
    /// If this runs before Start, it writes the default zero vectors.
    /// </summary>
    public void ResetPosition() {
        var rect = GetComponent<RectTransform>();

        rect.anchorMax = anMax;
        rect.anchorMin = anMin;
        rect.anchoredPosition = pos;
    }
}
