/*
 * Holds the shared ad cooldown, counts it down every frame and formats it as mm:ss.
 */
using UnityEngine;

public class Timers : MonoBehaviour {
	public static Timers Instance;
	public float adsTimer;
	public string TimerText{
		get{
			float minutes = adsTimer / 60;
			float seconds = adsTimer % 60;
			return ((int)minutes).ToString ("00") + ":" + ((int)seconds).ToString ("00");
		}
	}
	void Awake()
	{
		// The first instance to wake becomes the shared one.
		if (!Instance) Instance = this;
	}

	void Update()
	{
		adsTimer-=Time.deltaTime;
	}


}
