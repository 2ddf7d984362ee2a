/*
 * Runs a whack-a-mole round in which a bear pops out of one of nine holes laid out as three rows
 * of three. While the bear is down, Update advances a timer, and once the timer passes a random
 * 0.3–1 s threshold, Appear raises the bear and schedules Disapeear. Disapeear lowers the bear
 * and, 0.3 s later, SetNewPosition moves it to a random hole, adjusts the row layering through
 * SetLine and clears isUp. Push with true scores a hit and shortens the bear's stay. Push with
 * false, which OnMouseDown uses, is a miss. Both cases swing the hammer and return it afterwards.
 * Space and keypad Enter trigger a reposition or an appearance directly.
 */
using Holoville.HOTween;
using UnityEngine;

public class ActionGame2 : MonoBehaviour {
    public Transform holes1;
    public Transform holes2;
    public Transform back2;
    public Transform back3;
    public Transform back4;

    public Transform yellowBear;
    public CircleCollider2D yellowBearCollider;

    public Transform hammer;
    public GameObject face1;
    public GameObject face2;

    public GameObject coinPrefab;

    public AudioClip[] booms;
    public AudioClip missClip;

    /// <summary>
    /// Hole grid: x = startX + xDelta * column gives -1.95, 0 or 1.95, and y = startY - yDelta *
    /// row gives 0.4, -1.2 or -2.8.
    /// </summary>
    private float startX = -1.95f;
    private float startY = 0.4f;
    private float yDelta = 1.6f;
    private float xDelta = 1.95f;

    /// <summary>
    /// Captured in Start as the hammer's resting spot, which HammerBack tweens back to.
    /// </summary>
    public Vector3 startHammeerPos;

    void Start()
    {
        SetNewPosition();
        startHammeerPos = hammer.localPosition;
    }

    public void PlayBoom()
    {
        SoundManager.Instance.PlayClip(booms[Random.Range(0, booms.Length)], 1f, 1f);
    }

    private void OnEnable()
    {
        MainController.Instance.SetBearT(Vector3.zero, Vector3.zero);
    }

    /// <summary>
    /// The timer only advances while the bear is down; nextTimer starts at 0, so the first
    /// appearance comes on about the second frame.
    /// </summary>
    private float timer = 0;
    private float nextTimer = 0;
    private bool isUp;

    void Update()
    {
        if (!isUp)
        {
            timer += Time.deltaTime;
        }

        if(timer > nextTimer)
        {
            // The integer range gives 300..999, so the wait is 0.3–0.999 s.
            nextTimer = Random.Range(300, 1000) / 1000f;
            timer = 0;

            // Skips the appearance while the bear is still mid-tween.
            if (!HOTween.IsTweening(yellowBear))
            {
                Appear();
            }
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            SetNewPosition();
        }

        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            Appear();
        }
    }

    /// <summary>
    /// Sets the z of the backdrop and hole layers to 0.9 or 1.1 according to the bear's row (1 =
    /// top). Row 1 only touches back3/holes2, and row 3 only touches back2/holes1, so the untouched
    /// pair keeps its last value.
    /// </summary>
    void SetLine(int line)
    {
        if (line == 3)
        {
            back2.position = new Vector3(back2.position.x, back2.position.y, -0.9f);
            holes1.position = new Vector3(holes1.position.x, holes1.position.y, -0.9f);
        }
        else if (line == 2)
        {
            back2.position = new Vector3(back2.position.x, back2.position.y, -1.1f);
            holes1.position = new Vector3(holes1.position.x, holes1.position.y, -1.1f);
            back3.position = new Vector3(back3.position.x, back3.position.y, -0.9f);
            holes2.position = new Vector3(holes2.position.x, holes2.position.y, -0.9f);
        }
        else if (line == 1)
        {
            back3.position = new Vector3(back3.position.x, back3.position.y, -1.1f);
            holes2.position = new Vector3(holes2.position.x, holes2.position.y, -1.1f);
        }
    }

    void SetNewPosition()
    {
        face1.SetActive(true);
        face2.SetActive(false);

        isUp = false;

        // Picks a hole from 0 to 8. For example, i = 5 gives column 2 and row 1, which is position
        // (1.95, -1.2) and SetLine(2).
        int i = Random.Range(0, 9);

        yellowBear.position = new Vector3(startX + xDelta * (i % 3), startY - yDelta * (i / 3), yellowBear.position.z);

        SetLine(i / 3 + 1);

        yellowBearCollider.enabled = true;
    }

    public void Push(bool inBear = true)
    {
        // Hits and misses are ignored while the game is paused.
        if(Time.timeScale == 0)
        {
            return;
        }

        if (inBear)
        {            
            PlayBoom();

            face1.SetActive(false);
            face2.SetActive(true);


            GameObject pointObj = Instantiate(coinPrefab, yellowBear.position + new Vector3(0, 1f, -2f), Quaternion.identity);

            // The child and the grandchild each hold a TextMesh, and both get the same label.
            pointObj.transform.GetChild(0).GetComponent<TextMesh>().text = "+10";
            pointObj.transform.GetChild(0).GetChild(0).GetComponent<TextMesh>().text = "+10";

            SoundManager.Instance.Coin();
            // A hit gives 10 coins, 3 level points and 30 Smile points, then refreshes the coin
            // display.
            SaveManager.coinsCount += 10;
            SaveManager.levelPoints += 3;
            MainController.Instance.valuesController.AddPoints(ActionType.Smile, 30);
            MainController.Instance.UpdateCoinsCount();

            hammer.transform.localPosition = yellowBear.transform.position + Vector3.right - Vector3.forward * 2;
            yellowBearCollider.enabled = false;

            // CancelInvoke drops the Disapeear that Appear scheduled at a random time, so the bear
            // now leaves 0.8 s after the hit; Unpush resets the appearance timer at 0.7 s.
            Invoke("Unpush", 0.7f);
            CancelInvoke("Disapeear");
            Invoke("Disapeear", 0.8f);
        }
        else
        {
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10f));

            // Puts the hammer 2 units below the bear's z.
            worldPoint.z = yellowBear.transform.position.z - 2;

            hammer.transform.localPosition = worldPoint + Vector3.right;

            SoundManager.Instance.PlayClip(missClip, 1f, 1f);
        }

        // Both hits and misses play the hammer animation and try to return it after 0.3 s.
        Invoke("HammerBack", 0.3f);
        hammer.GetComponent<Animator>().SetTrigger("BOOM");
    }

    void OnMouseDown()
    {
        Push(false);
    }

    void HammerBack()
    {
        // The return tween runs only when the hammer's z rotation is exactly 0; otherwise the
        // hammer stays where it landed.
        if(hammer.transform.eulerAngles.z == 0)
        {
            HOTween.To(hammer, 0.1f, "localPosition", startHammeerPos);
        }
    }

    void Unpush()
    {
        timer = 0;
    }

    void Appear()
    {
        isUp = true;

        HOTween.To(yellowBear, 0.1f, "localPosition", yellowBear.position + Vector3.up);
        yellowBearCollider.enabled = true;
        // Integer range 500..1099, so the bear stays up for 0.5–1.099 s unless a hit reschedules
        // its exit.
        float disappearTimer = Random.Range(500, 1100) / 1000f;
        Invoke("Disapeear", disappearTimer);
    }

    void Disapeear()
    {
        yellowBearCollider.enabled = false;
        HOTween.To(yellowBear, 0.1f, "localPosition", yellowBear.position + Vector3.down);
        // The 0.3 s delay lets the 0.1 s lowering tween finish before the bear jumps to its next
        // hole.
        Invoke("SetNewPosition", 0.3f);
    }
}
