/*
 * Records from the first microphone for up to five seconds while R or the on-screen button is
 * held, then plays the clip back with a talking emotion. Music pauses during recording and resumes
 * after a delay equal to the recording length, if music is on.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class PitchAudioSource : MonoBehaviour {

	public GameObject button;
	public GameObject sayText;
	public Image buttonImage;
	public Image imageMicro;
	public Image imageBw;

	public Sprite imgRec;
	public Sprite imgSimple;

	AudioSource source;
	AudioClip tmpClip;
	public float length;

	bool isRecording;

	void OnEnable () {
		button.SetActive (true);
	}

	void OnDisable () {
		if (button == null) return;
		button.SetActive (false);
		EndRecord (false);
	}


	void Start () {
		source = GetComponent<AudioSource> ();
	}

	void Update () {
		// Both press and release call _Rec_, which toggles, so recording lasts as long as R is
		// held.
		if (Input.GetKeyDown (KeyCode.R)) _Rec_ ();
		if (Input.GetKeyUp (KeyCode.R)) _Rec_ ();
		if (isRecording) length += Time.deltaTime;
		if (length > 5) EndRecord ();

		// Fills the button over five seconds; for example, 2.5 s recorded gives 0.5.
		buttonImage.fillAmount = length / 5;
	}

	public void _Rec_ (){
		if (!Microphone.IsRecording (Microphone.devices.FirstOrDefault())) {
			StartRecord ();
		} else {
			EndRecord ();
		}
	}

	void StartRecord () {
		SoundManager.Instance.music.Pause();
		sayText.SetActive(true);
		imageMicro.enabled = false;
		imageBw.enabled = true;

		isRecording = true;
		length = 0;
		source.clip = Microphone.Start (Microphone.devices.FirstOrDefault(), true, 6, 44100);
	}

	void EndRecord (bool play = true) {
		sayText.SetActive(false);
		imageMicro.enabled = true;
		imageBw.enabled = false;

		isRecording = false;
		Microphone.End (Microphone.devices.FirstOrDefault());
		if (play) {
			source.Play ();
			MainController.Instance.emoController.SetEmotion (EmotionType.Talking, length*0.8f);
		}
		isRecording = false;
		// The delay reads length before it is reset below, so a 3 s recording resumes music 3 s
		// later.
		Invoke("MusicOn", length);
		length = 0;
	}

	void MusicOn(){
		if (!isRecording && !Microphone.IsRecording(Microphone.devices.FirstOrDefault()) && SaveManager.musicOn){
            SoundManager.Instance.music.UnPause();
        }
	}

}
