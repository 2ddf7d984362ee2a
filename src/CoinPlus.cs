/*
 * Shows a floating count label that rises one unit per second and fades out before destroying
 * itself; Init puts the same number in both the text and its shadow.
 */
using Holoville.HOTween;
using UnityEngine;

public class CoinPlus : MonoBehaviour {
    public TextMesh txt;
    public TextMesh txtShadow;
    public SpriteRenderer sprite1;
    public SpriteRenderer sprite2;

    float a = 1;

    public void Init(int count) {
        txt.text = count.ToString();
        txtShadow.text = count.ToString();
    }

    void Update() {
        transform.Translate(Vector3.up * Time.deltaTime);
        // Alpha shrinks per frame, not per second: at 60 fps it drops below 0.05 after 59 frames,
        // about one second.
        a *= 0.95f;
        sprite1.color = new Color(1f, 1f, 1f, a);
        sprite2.color = new Color(0f, 0f, 0f, a / 2);
        txt.color = new Color(txt.color.r, txt.color.g, txt.color.b, a);
        txtShadow.color = new Color(txtShadow.color.r, txtShadow.color.g, txtShadow.color.b, a);

        if(a < 0.05) {
            Destroy(gameObject);
        }
    }
}
