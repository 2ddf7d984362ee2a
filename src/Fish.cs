/*
 * Moves a fish sideways, away from the side it spawned on, and flips its sprite to face its
 * direction. A click reverses it, and it destroys itself once |x| passes 5.
 */
using UnityEngine;

public class Fish : MonoBehaviour {

    public float speed;
    private float dir;
	// Use this for initialization
	void Start () {
        dir = transform.position.x > 0 ? -1 : 1;
        transform.localScale = new Vector3(transform.localScale.x * -dir, transform.localScale.y, transform.localScale.z);
	}

    public void ChangeDir()
    {
        dir *= -1;
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
    }

    void OnMouseDown()
    {
        ChangeDir();
    }
	
	// Update is called once per frame
	void Update () {
        if(Mathf.Abs(transform.position.x) > 5)
        {
            Destroy(gameObject);
        }
        transform.position += Vector3.right * dir * Time.deltaTime * speed;
	}
}
