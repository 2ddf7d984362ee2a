/*
 * Note drifts upward at speed while its alpha falls by one per second, and is destroyed after
 * three seconds; YellowBear passes a click to ActionGame2.Push(true) on its parent.
 */
using Holoville.HOTween;
using UnityEngine;

public class Note : MonoBehaviour {
    public float speed = 1f;

    SpriteRenderer sprite;
    float a = 1f;

    void Start() {
        sprite = GetComponent<SpriteRenderer>();
        Destroy(gameObject, 3);
    }

    void Update() {
        a -= Time.deltaTime;
        transform.Translate(Vector3.up * Time.deltaTime * speed);
        sprite.color = new Color(1f, 1f, 1f, a);
    }
}

public class YellowBear : MonoBehaviour {
    void OnMouseDown() {
        transform.parent.GetComponent<ActionGame2>().Push(true);
    }
}
