/*
 * Runs the sleep activity. Enabling it speaks a clip, mutes the main music and moves the bear to
 * the Zzz marker. Each click toggles sleep, which plays or pauses the night music, switches the
 * eyes and shows or hides the shadow. While asleep, Update fires every half second: it adds Sleep
 * points, spawns a note that lasts two seconds and may award a level point. Disabling resets sleep
 * and restores the sound states.
 */
using UnityEngine;

public class ActionSleep : MonoBehaviour {
	public Transform bearTransform;

	public Transform bearZzzPos;

	public GameObject notePrefab;
	public Sprite[] sprites;

	private float timer;
	private bool isSleep;

	public AudioClip moment;
	public AudioSource nightMusic;

	public GameObject sleepHat;

	public GameObject shadow;

	void Update() {
		timer += Time.deltaTime;
		if(isSleep && timer > 0.5f)
		{
			if (MainController.Instance.valuesController.values[(int)ActionType.Sleep] < 99)
			{
				SaveManager.levelPoints++;
			}
			timer = 0;
			MainController.Instance.valuesController.AddPoints(ActionType.Sleep, 70);
			// Integer Random.Range excludes its upper bound, so after dividing by 1000 x falls in
			// [-3, 3) and y in [-3.5, 4) world units.
			float x = Random.Range(-3000, 3000)/1000f;
			float y = Random.Range(-3500, 4000)/1000f;
			GameObject note = (GameObject)Instantiate(notePrefab, new Vector3(x, y, -3), Quaternion.identity);
			note.GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0,sprites.Length)];
			Destroy(note, 2);
		}
	}

	void OnEnable()
	{
		SoundManager.Instance.Say(moment);
		SoundManager.Instance.music.volume = 0;
		MainController.Instance.SetBearT(bearZzzPos.position, bearZzzPos.localScale);
	}

	void OnDisable()
	{
		SoundManager.Instance.UpdateStates();
		isSleep = false;
		nightMusic.Pause();
		shadow.SetActive(isSleep);
	}

	void OnMouseUp()
	{
		isSleep = !isSleep;
		if (isSleep)
		{
			nightMusic.Play();
			MainController.Instance.eyesController.SetEyes(EyesType.Sleep);
		}
		else
		{
			MainController.Instance.eyesController.SetEyes(EyesType.Simple);
			nightMusic.Pause();
		}
		shadow.SetActive(isSleep);
	}
}
