/*
 * Drives the archery mini-game. A crosshair sweeps along a sine/cosine path whose horizontal and
 * vertical speeds are tweened to new random values every few seconds, and the bear's eyes follow
 * it. A click hits the apple, the bear or nothing. An apple hit awards coins, level points and
 * Smile, scatters the apple's child pieces and schedules a new apple; a bear hit shows an angry
 * face and may say ouch. Every shot briefly shrinks the crosshair, and below full scale both
 * tracking and shooting are blocked.
 */
using UnityEngine;
using Holoville.HOTween;

public class AimContr : MonoBehaviour {
    [Header("References")]
    public PolygonCollider2D bearCollider;
    public GameObject appleObject;
    public Animator anim;

    public AudioClip[] ouchClips;
    public AudioClip popal;
    public AudioClip chtoZaIgra;
    public AudioClip shot;

    public Transform eyes;

    public GameObject applePrefab;
    public GameObject coinPrefab;
    public GameObject arrowPrefab;

    public Transform aimObj;
    [Header("Properties")]
    public float maxX;
    public float maxY;
    public float minSpeedX;
    public float maxSpeedX;
    public float minSpeedY;
    public float maxSpeedY;

    [HideInInspector]
    public float speedX = 1;
    [HideInInspector]
    public float speedY = 1;
    private bool allowed;

    private float timerX;
    private float timerY;

    private float eyesX;
    private float eyesY;

    void Start()
    {
        ChangeSpeedX();
        ChangeSpeedY();
    }

    private void EyesMove()
    {
        Invoke("EyesMove", Random.Range(3,7));
    }

    void Update() {

        // The timers advance only at full scale, so the crosshair pauses on its path during the
        // shot shrink, although its position is still rewritten every frame from the frozen
        // timers.
        if (aimObj.localScale.x == 1)
        {
            timerX += Time.deltaTime * speedX;
            timerY += Time.deltaTime * speedY;

            eyesX = aimObj.position.x - eyes.position.x;
            eyesY = aimObj.position.y - eyes.position.y;
            // The eyes sit 0.13 units from their parent in the crosshair's direction; a crosshair
            // straight to the right gives localPosition (0.13, 0, 0).
            Vector3 eyesT = new Vector3(eyesX, eyesY, 0).normalized * 0.13f;
            eyes.localPosition = eyesT;
        }
        aimObj.localPosition = new Vector3(
            Mathf.Sin(timerX) * maxX,
            Mathf.Cos(timerY) * maxY,
            -0.1f);
    }

    void OnEnable()
    {
        MainController.Instance.SetBearT(Vector3.down, Vector3.one);
        SoundManager.Instance.Say(chtoZaIgra);
        SaveManager.ApplyCloth(ClothType.Hat, string.Empty);
        Windows.GetWindow<WindowShop>().UpdateClothes();
        EyesMove();
    }

    void OnMouseDown() {

        if (aimObj.transform.localScale.x != 1)
            return;
        Vector3 aimPos = aimObj.transform.position;
        // z is set to a fixed plane so the bounds tests below depend on x and y.
        aimPos.z = -0.1f;

		if (appleObject.GetComponent<CircleCollider2D> ().bounds.Contains (aimPos)) {
            Instantiate(coinPrefab, transform.position, Quaternion.identity);
			SaveManager.coinsCount += 10;
            Invoke("NewApple", 1f);
            // The apple is hidden and its collider disabled at once, so it cannot be hit again
            // during the second before it is destroyed and NewApple runs.
            appleObject.GetComponent<CircleCollider2D>().enabled = false;
            appleObject.GetComponent<SpriteRenderer>().enabled = false;
            Destroy(appleObject, 1);
            AimShot();
            SoundManager.Instance.Coin();
            GameObject arrow = Instantiate(arrowPrefab, aimObj.transform.position + Vector3.forward * -0.1f, Quaternion.identity) as GameObject;
            arrow.transform.eulerAngles = Vector3.forward * Random.Range(35, 65);
            arrow.GetComponent<Arrow>().fast = true;
            arrow.transform.parent = transform.parent;
            int r1 = Random.Range(100, 500);
            int r2 = Random.Range(100, 200);
            for (int i = 0; i < appleObject.transform.childCount; i++)
            {
                Transform t = appleObject.transform.GetChild(i);
                t.transform.GetComponent<SpriteRenderer>().enabled = true;
                t.GetComponent<Rigidbody2D>().isKinematic = false;
                // Each piece is pushed in proportion to its world position, scaled by the shared
                // random factors r1 and r2, so pieces farther from the origin fly harder.
                t.GetComponent<Rigidbody2D>().AddForce(new Vector2(t.position.x * r1, t.position.y * r2));
            }
			MainController.Instance.valuesController.AddPoints(ActionType.Smile, 40);
			SaveManager.levelPoints+=3;
			MainController.Instance.UpdateCoinsCount ();
			MainController.Instance.UpdateLevelPoints ();
            SoundManager.Instance.Say(popal);
        }
        else
        if(bearCollider.bounds.Contains(aimPos))
        {
            GameObject arrow = Instantiate(arrowPrefab, aimObj.transform.position + Vector3.forward * -0.1f, Quaternion.identity) as GameObject;
            arrow.transform.eulerAngles = Vector3.forward * Random.Range(35, 65);
            arrow.transform.parent = transform.parent;
            AimShot();
            MainController.Instance.eyesController.SetEyes(EyesType.Lock, 0.3f);
        	MainController.Instance.emoController.SetEmotion(EmotionType.Angry, 0.3f);
            // Even results out of 0..999 occur half the time, so the ouch clip plays on about half
            // of the bear hits.
            if (Random.Range(0,1000)%2 == 0)
            {
                Invoke("SayOuch", 0.4f);
            }
        }
        else
        {
            AimShot();
        }
        SoundManager.Instance.PlayClip(shot, 1f, 1f);
    }

    private void AimShot()
    {
        HOTween.To(aimObj.transform, 0.1f, "localScale", Vector3.one * 0.5f);
        Invoke("AimShotExit", 0.2f);
    }
    private void AimShotExit()
    {
        HOTween.To(aimObj.transform, 0.2f, "localScale", Vector3.one);
        aimObj.GetComponent<SpriteRenderer>().color = Color.black;
    }

    private void SayOuch()
    {
        AudioClip ouch = ouchClips[Random.Range(0, ouchClips.Length)];
        SoundManager.Instance.Say(ouch);
    }

    private void SetAimTrue()
    {
        aimObj.gameObject.SetActive(true);
    }

    private void NewApple()
    {
        GameObject apple = Instantiate(applePrefab) as GameObject;
        appleObject = apple;
        appleObject.transform.parent = transform.parent;
        aimObj.gameObject.SetActive(true);
    }

    private void ChangeSpeedX()
    {
        // Each call tweens speedX to a new random value over 5 seconds but reschedules itself
        // after 2, 3 or 4 seconds, so a new tween begins before the previous one ends.
        HOTween.To(this, 5, "speedX", Random.Range(minSpeedX, maxSpeedX));
        Invoke("ChangeSpeedX", Random.Range(2, 5));
    }

    private void ChangeSpeedY()
    {
        HOTween.To(this, 5, "speedY", Random.Range(minSpeedY, maxSpeedY));
        Invoke("ChangeSpeedY", Random.Range(2, 5));
    }
}
