/*
 * Spins a randomly chosen sprite at 500 degrees per second; Destr disables its collider at once,
 * shrinks it to zero in 0.2 s with HOTween and destroys it after one second.
 */
using Holoville.HOTween;
using UnityEngine;

public class Spinner : MonoBehaviour {
    public Sprite[] sprites;

    void Start() {
        GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
    }

    void Update() {
        transform.Rotate(Vector3.forward * 500 * Time.deltaTime);
    }

    public void Destr() {
        GetComponent<CircleCollider2D>().enabled = false;
        HOTween.To(transform, 0.2f, "localScale", Vector3.zero);
        Destroy(gameObject, 1f);
    }
}
