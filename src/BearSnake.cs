/*
 * Runs the snake-style mini-game. The bear moves at constant speed along its facing, and holding
 * the mouse on the right or left half of the screen turns it clockwise or counterclockwise. A
 * border trigger turns it 90 degrees and locks steering for a moment. A spinner trigger awards
 * coins, level points and Smile, shows a floating +5, spawns a new spinner at a random spot and
 * removes the old one. A voice clip plays at random intervals.
 */
using UnityEngine;

public class BearSnake : MonoBehaviour {

    public GameObject coinPrefab;
    public GameObject spinnerPrefab;
    public AudioClip whip;
    public AudioClip[] clips;

    public float speed;
    public float rotatePower;
    private Rigidbody2D body;

    private float timer;
    private float nextTimer;

    private bool allow = true;
	// Use this for initialization
	void Start () {
        body = GetComponent<Rigidbody2D>();
	}

    void OnEnable()
    {
        MainController.Instance.SetBearT(Vector3.zero, Vector3.zero);
    }
	
	// Update is called once per frame
	void Update () {
        // Velocity comes from the z rotation: at 0 degrees it is (0, speed), pointing up; at 90
        // degrees it is (-speed, 0), pointing left.
        body.velocity = new Vector2(
            -Mathf.Sin(body.transform.eulerAngles.z * Mathf.Deg2Rad) * speed,
            Mathf.Cos(body.transform.eulerAngles.z * Mathf.Deg2Rad) * speed);

        if (allow && Input.GetMouseButton(0))
        {
            if (Input.mousePosition.x > Screen.width / 2f)
            {
                body.transform.Rotate(Vector3.back * rotatePower);
            }
            else
            {
                body.transform.Rotate(Vector3.forward * rotatePower);
            }
        }
        // Leaving the ±2.4 square snaps the bear back to the centre.
        if (Mathf.Abs(transform.position.y) > 2.4f || Mathf.Abs(transform.position.x) > 2.4f)
        {
            transform.position = Vector3.zero;
        }

        timer += Time.deltaTime;
        if (timer > nextTimer)
        {
            SoundManager.Instance.Say(clips[Random.Range(1, clips.Length)]);
            timer = 0;
            nextTimer = Random.Range(5, 12);
        }
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.tag.StartsWith("border"))
        {
            // If the heading lies in the quarter listed for that wall, the bear turns +90 degrees,
            // otherwise -90. For example, hitting borderTop at 45 degrees leads to 135.
            if ((collision.tag == "borderTop" && (transform.eulerAngles.z > 0 && transform.eulerAngles.z < 89))
            || (collision.tag == "borderBottom" && (transform.eulerAngles.z > 180 && transform.eulerAngles.z < 269))
            || (collision.tag == "borderLeft" && (transform.eulerAngles.z > 90 && transform.eulerAngles.z < 179))
            || (collision.tag == "borderRight" && (transform.eulerAngles.z > 270 && transform.eulerAngles.z < 359)))
            {
                transform.Rotate(Vector3.forward * 90);
            }
            else
            {
                transform.Rotate(Vector3.forward * -90);
            }

            allow = false;
            // Steering stays locked for 0.3 seconds after a turn, until Allow re-enables it.
            Invoke("Allow", 0.3f);
        }
        else if (collision.transform.tag == "spinner")
        {
            GameObject coin = Instantiate(coinPrefab, collision.transform.position+new Vector3(0,1,-2), Quaternion.identity) as GameObject;
            coin.transform.GetChild(0).GetComponent<TextMesh>().text = "+5";
            coin.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = "+5";
            GameObject spinner = Instantiate(spinnerPrefab, new Vector3(Random.Range(-220f,220f)/100f, Random.Range(-220f, 220f) / 100f, -2), Quaternion.identity) as GameObject;
            spinner.transform.parent = transform.parent;
            SaveManager.coinsCount += 5;
			SaveManager.levelPoints += 2;
            SoundManager.Instance.Coin();
            SoundManager.Instance.PlayClip(whip, 1, 1);
            MainController.Instance.valuesController.AddPoints(ActionType.Smile, 30);
            MainController.Instance.UpdateCoinsCount();
            collision.transform.GetComponent<Spinner>().Destr();
        }
    }

    private void Allow()
    {
        allow = true;
    }
}
