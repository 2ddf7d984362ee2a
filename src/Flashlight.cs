/*
 * Flashlight fades a sprite and removes it after three seconds; FoodObject is a food item the
 * player drags, which the eyes follow and which is eaten when it touches a "mouth" trigger.
 */
using UnityEngine;

public class Flashlight : MonoBehaviour {
    SpriteRenderer rend;
    float a = 1f;

    void Start() {
        Destroy(gameObject, 3);
        rend = GetComponent<SpriteRenderer>();
    }

    void Update() {
        // Alpha falls one unit per second, so the sprite is invisible after one second even though
        // the object lives for three.
        a -= Time.deltaTime;
        rend.color = new Color(1f, 1f, 1f, a);
    }
}
public class FoodObject : MonoBehaviour {
    public Transform eyes;
    public string candyName;
    public int points;
    public Sprite[] sprites;

    bool isPushed = false;

    void Start() {
        GetComponent<SpriteRenderer>().sprite = sprites[UnityEngine.Random.Range(0, sprites.Length)];
        transform.eulerAngles = Vector3.forward * UnityEngine.Random.Range(0, 360);
    }

    // Удерживали палец
    void Update() {
        if(isPushed) {
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10.0f));

            if(eyes != null) {
                // The offset points from the eyes toward the item's position in the previous
                // frame, before it moves below; 0.13 is the length of the eyes' local shift.
                var lx = transform.position.x - eyes.position.x;
                var ly = transform.position.y - eyes.position.y;
                var v3 = new Vector3(lx, ly, 0);
                v3 = v3.normalized;
                eyes.localPosition = v3 * 0.13f;
            }

            worldPoint.z = -2;
            transform.position = worldPoint + new Vector3(-0.5f, 0.5f, 0);
        }
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if(collision.tag == "mouth") {
            // A food bar at 99 or more refuses the item and leaves the stored count unchanged.
            if(MainController.Instance.valuesController.values[(int)ActionType.Food] >= 99) {

                FindObjectOfType<ActionFood>().PlayDont();
                return;
            }
            SaveManager.RemoveFoodItem(candyName);
            FindObjectOfType<ActionFood>().PlayHrr();
            MainController.Instance.emoController.SetEmotion(EmotionType.Wow, 0.2f);
            MainController.Instance.valuesController.AddPoints(ActionType.Food, points);
            // Integer division: 50 points add 2 level points, and anything under 20 adds none.
            SaveManager.levelPoints += (int)(points / 20);
            MainController.Instance.UpdateLevelPoints();

            // 334 of the 1000 values from 0 to 999 are multiples of three, about a one in three
            // chance.
            if(UnityEngine.Random.Range(0, 1000) % 3 == 0) {
                FindObjectOfType<ActionFood>().SaySomething();
            }

            Destroy(gameObject);
        }
    }

    void OnMouseDown() {
        if(eyes == null && GameObject.Find("BLACK") != null) {
            eyes = GameObject.Find("BLACK").transform;
        }
        isPushed = true;
    }

    void OnMouseUp() {
        isPushed = false;
    }
}
