/*
 * Fades a spawned arrow each frame by multiplying its alpha by 0.8 when fast or 0.99 otherwise,
 * and destroys it once alpha falls below 0.1.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    private SpriteRenderer sprite;

    public bool fast;

	void Start () {
        sprite = GetComponent<SpriteRenderer>();
	}

	void Update () {
        float speed = fast ? 0.8f : 0.99f;
        sprite.color = new Color(1, 1, 1, sprite.color.a * speed);
        if(sprite.color.a < 0.1f)
        {
            Destroy(gameObject);
        }
	}
}
