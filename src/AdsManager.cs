/*
 * Keeps one ad manager alive across scenes and wraps two ad networks: Google Mobile Ads
 * interstitials and Unity Ads videos. Start loads an interstitial unless ads were removed,
 * initializes Unity Ads and downloads the gameplay ad frequency. ShowAds_Action fades a shadow in,
 * shows the interstitial and runs the caller's action. It then waits for the close handler, which
 * clears adsShowing and loads the next ad, before fading the shadow out. Video results go to the
 * stored callback or to the coins shop window.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class AdsManager : MonoBehaviour {

    private const string unityAdsGameId = "YOUR_UNITY_ADS_GAME_ID";

	private string admobInterstitalId = "YOUR_ADMOB_INTERSTITIAL_ID";
	private GoogleMobileAds.Api.InterstitialAd interstitial;

    public Image shadow;
    private bool adsShowing;

    public static AdsManager Instance;

    private System.Action videoCallback;

    void Awake()
    {
        // A copy created by a later scene load destroys itself, so Instance stays on the first
        // one.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    System.Collections.IEnumerator GetAdsFreq()
    {
        // Any platform name starting with 'a', such as Android, selects the Android file; every
        // other platform reads the IOS one.
        string plat = Application.platform.ToString().ToLower().StartsWith("a") ? "Android" : "IOS";
        WWW adsFreqTxt = new WWW(string.Format("http://studio.example/app/Ads/adsFreq{0}.txt", plat));
        yield return adsFreqTxt;

        // On a download error the gameplay window keeps its current adsFreq; int.Parse throws if
        // the text is not a whole number.
        if (adsFreqTxt.error == null)
        {
            Windows.GetWindow<WindowGameplay>().adsFreq = int.Parse(adsFreqTxt.text);
        }
    }


    void Start()
    {
        if (!SaveManager.adsRemoved)
        {
            RequestInterstitial();
        }
        InitUnityADS();
        StartCoroutine(GetAdsFreq());
    }

    #region AdmobMethods
    public void RequestInterstitial()
    {
        interstitial = new GoogleMobileAds.Api.InterstitialAd(admobInterstitalId);

        GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder().Build();

        interstitial.LoadAd(request);

        // Each request builds a fresh interstitial and subscribes to its close event, so closing
        // one ad starts loading the next.
        interstitial.OnAdClosed += Admob_HandleOnAdClosedInter;
    }

    #region Interstitial
    public void ShowAds_Action(System.Action action)
    {
        // Without a loaded ad the action runs at once, so the caller's action is invoked on both
        // paths.
        if (interstitial != null && interstitial.IsLoaded())
            StartCoroutine(IShowAds_Action(action));
        else
            action.Invoke();
    }

    private IEnumerator IShowAds_Action(System.Action newAction)
    {
        shadow.raycastTarget = true;
        // Alpha rises by deltaTime each frame, so from fully transparent the fade-in takes about
        // one second.
        while (shadow.color.a < 1)
        {
            shadow.color += new Color(0, 0, 0, Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        if (!UnityEngine.Application.isEditor)
        {
            adsShowing = true;
            interstitial.Show();
            newAction.Invoke();
        }
        else
        {
            newAction.Invoke();
        }
        shadow.raycastTarget = false;

        // Only the close handler clears adsShowing; in the editor it was never set, so the
        // fade-out starts at once.
        while (adsShowing)
            yield return null;

        while (shadow.color.a > 0)
        {
            shadow.color -= new Color(0, 0, 0, Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion

    #region CallBacks
    private void Admob_HandleOnAdClosedInter(object sender, EventArgs e)
    {
        adsShowing = false;
        Debug.LogWarning("Closed ADS");
        RequestInterstitial();
    }
    #endregion

    #endregion

    #region UnityADS

    public bool videoReady
    {
        get { return Advertisement.IsReady(); }
    }

    private void InitUnityADS()
    {
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(unityAdsGameId);
        }
        options = new ShowOptions();
        options.resultCallback = UnityAds_HandleShowResult;
    }
    private ShowOptions options;

    public void ShowUnityAdsVideo(System.Action callback, bool candy = false)
    {
        videoCallback = callback;

        if (videoReady)
        {
            Debug.Log("Видео готово. Показываю....");
            Advertisement.Show(candy ? "candyVideo" : "video", options);
        }
        else
        {
            Debug.LogError("Video is not ready! Adv support: " + Advertisement.isSupported + ". Adv inited : " + Advertisement.isInitialized);
        }
    }

    private void UnityAds_HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                videoCallback();
                LogUnityAds("Video completed. User rewarded rewarding");
                break;
            case ShowResult.Skipped:
                LogUnityAds("Video was skipped");
                Windows.GetWindow<CoinsShop>().AdsSkiped();
                break;
            case ShowResult.Failed:
                LogUnityAds("Video failed to show.");
                Windows.GetWindow<CoinsShop>().AdsFailed();
                break;
        }
    }

    private void LogUnityAds(string message)
    {
        Debug.Log(string.Format("\n\n\n-------------UNITY ADS-------------:\n{0}\n-------------------------\n\n\n", message));
    }

    #endregion
}
