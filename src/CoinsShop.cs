/*
 * Coin tab of the shop: a rewarded video grants 100 coins and starts a 35-second cooldown on the
 * shared Timers.adsTimer, and a group button grants 300 coins once, tracked by
 * SaveManager.vkAuthed. Update redraws the countdown and the ad buttons every frame, and the ad
 * callbacks also refresh them at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;


public class CoinsShop : ProductShop
{
	[Header("Группа вк")]
	public GameObject buttonEnter;
	public GameObject buttonAlready;

	[Header("Реклама")]
	public GameObject adsWatch;
	public GameObject adsUnavilable;
	public Text timerText;

	private float minutes;
	private float seconds;

	float adsTimer{
		get{return Timers.Instance.adsTimer;}
	}

	public void Start()
	{
		UpdateButton ();
	}

	void Update()
	{
		// For example, 95 seconds left shows 01:35; at zero or below the label is cleared.
		if (adsTimer > 0) {
			timerText.text = Timers.Instance.TimerText;
		}
		else { 
			timerText.text = string.Empty;
		}

			// During the cooldown both ad buttons are hidden; afterwards exactly one shows,
			// depending on whether a video is loaded.
			adsWatch.SetActive(AdsManager.Instance.videoReady && adsTimer <= 0);
		adsUnavilable.SetActive(!AdsManager.Instance.videoReady && adsTimer <= 0);
	}

	public void AddCoinsFromAds()
	{
		SaveManager.coinsCount += 100;
        MainController.Instance.UpdateCoinsCount();
        Windows.GetWindow<WindowDialog> ().OpenInfo ("Тебе начислено 100 дополнительных монет!", null);
		
        Timers.Instance.adsTimer = 35;
		UpdateAdsButton ();
	}

	public void AdsSkiped()
	{
		Windows.GetWindow<WindowDialog>().OpenInfo("Чтобы получить награду, нужно посмотреть видео полностью!", null);
		UpdateAdsButton ();
	}

	public void AdsFailed()
	{
		Windows.GetWindow<WindowDialog>().OpenInfo("Ошибка загрузки видео!", null);
		UpdateAdsButton();
	}

	public void _ShowAdsForCoins_()
	{
		// The counter is raised and logged before the video plays, so skipped or failed videos are
		// counted too; coins come only from the completion callback.
		SaveManager.coinsAdsWatched++;
		string eventName = "Ads";
		Dictionary<string, object> saleParams = new Dictionary<string, object>();
		saleParams.Add("count", SaveManager.coinsAdsWatched.ToString());
		saleParams.Add("nickname", Social.localUser.userName);
		Analytics.CustomEvent(eventName, saleParams);
		AdsManager.Instance.ShowUnityAdsVideo(() => { AddCoinsFromAds();}, false);
	}

	void UpdateAdsButton()
	{
		if (Timers.Instance.adsTimer > 0) {
			adsWatch.SetActive(false);
            return;
		}
		adsWatch.SetActive (AdsManager.Instance.videoReady);
		adsUnavilable.SetActive(!AdsManager.Instance.videoReady);
	}

	void UpdateButton()
	{
		buttonEnter.SetActive (!SaveManager.vkAuthed);
		buttonAlready.SetActive (SaveManager.vkAuthed);
	}

	public void _EnterVk_()
	{
		// Setting the flag lets UpdateButton swap to the already-joined button, so the join button
		// disappears after its reward.
		SaveManager.vkAuthed = true;
        Windows.GetWindow<WindowSettings>()._OpenVkPage_();
        Windows.GetWindow<WindowSettings>()._OpenVkPage_();
        Windows.GetWindow<WindowSettings>()._OpenVkPage_();
        Windows.GetWindow<WindowDialog> ().OpenInfo ("Добавлено 300 монет!", null);
		SaveManager.coinsCount+=300;
		MainController.Instance.UpdateCoinsCount();
		UpdateButton ();
	}
}
