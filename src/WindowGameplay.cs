/*
 * Main gameplay screen that sends button presses to actions and other windows. It pauses with
 * Time.timeScale = 0 while a question is open and relies on WindowDialog's buttons to set it back
 * to 1. A shared clicksCount counts action, chat and shop presses, and every adsFreq-th press runs
 * its target through AdsManager.ShowAds_Action instead of directly. Start schedules a leaderboard
 * question for players above 50 level points, and Update asks for a rating once after five minutes
 * of play.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ChooseAction casts its int straight to this enum, so the order decides the meaning: 0 Food, 1
/// Shower, 2 Smile, 3 Sleep, 4 Fap, 5 None.
/// </summary>
public enum ActionType { Food,Shower,Smile,Sleep,Fap,None }


public class WindowGameplay : GUIWindow
{
    public GameObject settingsButton;
    public GameObject shopButton;
    public GameObject shareButton;
    public GameObject chatButton;

    /// <summary>
    /// Used as a modulus on clicksCount, so it must be non-zero; with 3, every third counted press
    /// goes through an ad.
    /// </summary>
    [HideInInspector]
    public int adsFreq =3;
    /// <summary>
    /// Seconds of gameplay toward the rating prompt.
    /// </summary>
    float timer;
    int clicksCount;

    void Start()
    {
       // Puts on the clothes recorded in SaveManager when the screen starts.
       Windows.GetWindow<WindowShop>().UpdateClothes();

       // The question is asked only once: both answers set leaderboardShown, so later starts skip
       // it.
       if(!SaveManager.leaderboardShown && SaveManager.levelPoints > 50)
       {
           Invoke("OpenLeaderboardQuestion", 3f);
       }
    }

    public void OpenLeaderboardQuestion()
    {
        // Pauses the game while the question is open; each answer sets timeScale back to 1.
        Time.timeScale = 0f;


        Windows.GetWindow<WindowDialog>().OpenQuestion("Куку :) Хочешь посмотреть рейтинг игроков? Там уже много народу.", () => {
            
            
            LeaderboardManager.Instance.TryShowLeaderboard();
            Time.timeScale = 1f;
            SaveManager.leaderboardShown = true;
        }, () => {

            Time.timeScale = 1f;
            SaveManager.leaderboardShown = true;
        });

    }

    void Update()
    {
        // Time.deltaTime is zero while timeScale is 0, so paused time does not count toward the
        // five minutes.
        timer += Time.deltaTime;

        // Fires after 300 s of unpaused play, as long as the game has not been marked rated.
        if (timer > 5 * 60f && !SaveManager.gameRated)
        {
            timer = 0f;

           // Marks the game rated, opens the store page through WindowSettings._Rate_ and closes
           // the dialog.
           System.Action rateIt_ = () =>
                {
                    SaveManager.gameRated = true;
                    Windows.GetWindow<WindowSettings>()._Rate_();
                    Windows.GetWindow<WindowDialog>().Close();

                    Time.timeScale = 1f;
                };



                // A yes to the first question leads to a second question that offers rating; no to
                // it only resumes time.
                System.Action likeIt = () =>
                {
                    Debug.LogWarning("Like it");

                    Windows.GetWindow<WindowDialog>().OpenQuestion("А хочешь поставить оценку, чтобы Валерка об этом узнал? :)", rateIt_, ()=>
                    {
                        Time.timeScale = 1f;

                        });
                };


            // gameRated is set before asking, so the prompt appears at most once whatever the
            // answer.
            SaveManager.gameRated = true;
            Windows.GetWindow<WindowDialog>().OpenQuestion("Валерке очень интересно, понравилась ли тебе эта игра?", likeIt, () =>
            {
                Time.timeScale = 1f;
            });

            // Pausing comes after the question opens; each answer in the chain sets timeScale back
            // to 1.
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// Every call counts toward the ad frequency. For example, with adsFreq 3 the third press runs
    /// showAction through an ad, except for Smile (actionNum 2), which always runs directly.
    /// </summary>
    public void ChooseAction(int actionNum)
    {
        clicksCount++;

        System.Action showAction = () =>
        {
            MainController.Instance.SetActiveAction(
                (ActionType)actionNum);

           ActionType action = (ActionType)actionNum;

            // The share button is shown for every action but Smile, and the chat button is hidden
            // for all of them.
            shareButton.SetActive(action != ActionType.Smile);
            chatButton.SetActive(false);
        };


        if (clicksCount % adsFreq == 0 && actionNum !=2)
        {
           AdsManager.Instance.ShowAds_Action(showAction);
        }
        else
        {
            showAction();
        }
    }

    public void _OpenSettings_()
    {
        // During the Fap action the bear is set with zero vectors before leaving; the Back
        // handlers of settings, shop and promo code call SetBearT with Vector3.down and
        // Vector3.one.
        if (MainController.Instance.CurrentAction == ActionType.Fap)
        {
            MainController.Instance.SetBearT(Vector3.zero, Vector3.zero);
        }

        Windows.GetWindow<WindowSettings>().Open();
        Close();
    }

    public void _OpenChat_()
    {
        clicksCount++;

        System.Action showAction = () =>
        {

            // The collider stays off while the chat is open; WindowChat._BackToGameplay_ turns it
            // back on.
            MainController.Instance.bearCollider.SetActive(false);
            Windows.GetWindow<WindowChat>().Open();
            Close();
        };


        if (clicksCount % adsFreq == 0)
        {
            AdsManager.Instance.ShowAds_Action(showAction);
        }
        else
        {
            showAction();
        }
    }

    public void _OpenShop_()
    {
        clicksCount++;

        System.Action showAction = () =>
        {
            
                if (MainController.Instance.CurrentAction == ActionType.Fap)
                {
                    MainController.Instance.SetBearT(Vector3.zero, Vector3.zero);
                }

                Windows.GetWindow<WindowShop>().Open();
                Close();
        };


        if (clicksCount % adsFreq == 0)
        {
            AdsManager.Instance.ShowAds_Action(showAction);
        }
        else
        {
            showAction();
        }
    }

    public void _OpenShopOnCoins_()
    {
        if (MainController.Instance.CurrentAction == ActionType.Fap)
        {
            MainController.Instance.SetBearT(Vector3.zero, Vector3.zero);
        }

        Windows.GetWindow<WindowShop>().Open();
        // Page 2 is ProductType.Coins under WindowShop's index-to-enum cast.
        Windows.GetWindow<WindowShop>()._ChangePage_(2);
        Close();
    }

    /// <summary>
    /// Unlike ChooseAction, this skips the ad counter and shows the chat button.
    /// </summary>
    public void _ChooseFap_()
    {
        MainController.Instance.SetActiveAction(ActionType.Fap);
        chatButton.SetActive(true);
    }

    public void ShowLeaderboard()
    {
        LeaderboardManager.Instance.TryShowLeaderboard();
    }
}
