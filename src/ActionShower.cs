/*
 * Runs the shower activity: while enabled, the bear bobs along sine and cosine paths each physics
 * step. Pressing on this object tweens it to the cursor and sets a pressed flag. After that it
 * follows the mouse, with the eyes turned toward the sponge. Dragging the sponge over the bear
 * adds points, spawns short-lived bubbles and sometimes plays a voice clip. Releasing clears the
 * flag and recentres the eyes.
 */
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.UI;


public class ActionShower : MonoBehaviour
{
    [Header("References")]
    public GameObject bubblesPrefab;
    public Sprite[] sprites;
    public PolygonCollider2D bearCollider;
    public Transform spongePos;
    public Transform eyes;
    public AudioClip[] clips;

    [Header("Properties")]
    public float speedX;

    [Header("Properties")]
    public float speedY;
    public float deltaX;
    public float deltaY;

    float timer;
    float nextTime;

    float timerX;
    float timerY;

    bool isPushed;

    void OnEnable ()
    {
        SoundManager.Instance.Say (clips [0]);
        // The first extra clip waits for more than 4 seconds of scrubbing; later gaps are drawn
        // from 0 to 9.
        nextTime = 4;
        timer = 0;
        MainController.Instance.bearTransform.localScale = Vector3.one * 0.7f;
        bearCollider.gameObject.SetActive (true);
    }

    void OnDisable ()
    {
        if (bearCollider != null)
            bearCollider.gameObject.SetActive (false);
    }

    void FixedUpdate ()
    {
        timerX += Time.deltaTime * speedX;
        timerY += Time.deltaTime * speedY;

        MainController.Instance.bearTransform.localPosition = Vector3.down * 0.6f + new Vector3 (Mathf.Sin (timerX) * deltaX, Mathf.Cos (timerY) * deltaY, -0.1f);

        // Waits for the press tween to finish, so setting the position directly doesn't fight it.
        if (isPushed && !HOTween.IsTweening (transform)) {
            var v3 = Input.mousePosition;
            // The z of 10 is the depth from the camera for the conversion; the result is then
            // moved to z -3.
            v3.z = 10.0f;

            v3 = Camera.main.ScreenToWorldPoint (v3);
            v3.z = -3;

            transform.position = v3;

            var dist2D_x = spongePos.position.x - eyes.position.x;
            var dist2D_y = spongePos.position.y - eyes.position.y;
            var normalized2D = new Vector3 (dist2D_x, dist2D_y, 0).normalized;

            // Moves the eyes 0.13 units toward the sponge; a sponge straight to the right gives
            // (0.13, 0, 0).
            eyes.localPosition = normalized2D * 0.13f;
        }
    }

    void OnMouseDown ()
    {
        var v3 = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, 10));
        v3.z = -3;
        HOTween.To (transform, 0.1f, "position", v3);
        isPushed = true;
    }

    void OnMouseDrag ()
    {
        if (isPushed) {
            var bounds = bearCollider.bounds;
            // Uses the collider's own z so only x and y decide the test against the axis-aligned
            // bounds box.
            if (bounds.Contains (new Vector3 (spongePos.position.x, spongePos.position.y, bearCollider.transform.position.z))) {

                MainController.Instance.valuesController.AddPoints (ActionType.Shower, 2);

                var pos = spongePos.position;
                pos.z = -1.5f;

                for (int i = 0; i < 4; i++) {
                    // Integer range -50 to 49 over 100 scatters bubbles from -0.5 to 0.49 units.
                    var got = (GameObject)Instantiate (bubblesPrefab, pos + new Vector3 (Random.Range (-50, 50) / 100f, Random.Range (-50, 50) / 100f, 0), Quaternion.identity);
                    got.GetComponent<SpriteRenderer> ().sprite = sprites [Random.Range (0, sprites.Length)];
                    got.transform.parent = bearCollider.transform;
                    Destroy (got, 1.0f);
                }

                // The timer only advances while the sponge is over the bear.
                timer += Time.deltaTime;
                if (MainController.Instance.valuesController.values [1] < 99)
                    SaveManager.levelPoints += 0.1f;

                if (timer > nextTime) {
                    // Starting at 1 skips clip 0, which plays on enable.
                    SoundManager.Instance.Say (clips [Random.Range (1, clips.Length)]);
                    timer = 0;
                    nextTime = Random.Range (0, 10);
                }
            }
        }
    }

    void OnMouseUp ()
    {
        isPushed = false;
        eyes.localPosition = Vector3.zero;
    }
}
