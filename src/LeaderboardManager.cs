/*
 * Connects to Google Play Games and its level-points leaderboard. Start keeps the screen awake,
 * activates the platform and, on first run or after an earlier success, signs in and reports
 * points above 50. A sign-in that succeeds while prevLevel is at most 1 also loads the player's
 * leaderboard score and restores it if it exceeds the local points. TryShowLeaderboard signs in if
 * needed, reports the score and opens the leaderboard UI.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Linq;

public class LeaderboardManager : MonoBehaviour {

    public static LeaderboardManager Instance;

	private string levelLeaderboard = "YOUR_LEADERBOARD_ID";

    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        PlayGamesClientConfiguration config = new
       PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.Activate();

        
        // authTried is set whatever the outcome, so after one failed sign-in later launches skip
        // this until authSuccess becomes true.
        if (!SaveManager.authTried || SaveManager.authSuccess)
        {
            Authenticate(() => { if (SaveManager.levelPoints > 50) { ReportScore(); } });
            SaveManager.authTried = true;
        }
    }

    public void Authenticate(System.Action callback)
    {
        // When already signed in, nothing runs and the callback is not invoked.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool result) =>
            {
                SaveManager.authSuccess = result;
                if (result)
                {
                    callback.Invoke();
                    // The server score is loaded only while prevLevel is at most 1.
                    if (SaveManager.prevLevel <= 1)
                    {
                        LoadMyScore();
                    }
                }
            });
        }
    }

    public void ReportScore()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore((long)SaveManager.levelPoints, levelLeaderboard, (bool success) =>
            {
                Debug.LogWarning("Report score" + SaveManager.levelPoints + " in " + levelLeaderboard + " : " + success);
            });
        }
    }

    private void LoadMyScore()
    {
        ILeaderboard lb = Social.Active.CreateLeaderboard();
        lb.id = levelLeaderboard;
        lb.timeScope = TimeScope.AllTime;
        lb.userScope = UserScope.Global;

        lb.LoadScores((bool scoresLoaded) =>
        {
            if (scoresLoaded)
            {
                try
                {
                    long serverLevelPoints =
                        lb.scores.Single(score => score.userID == Social.localUser.id).value;

                    if (serverLevelPoints > SaveManager.levelPoints)
                    {
                        SaveManager.levelPoints = serverLevelPoints;
                        SaveManager.prevLevel = 0;
                        MainController.Instance.prevLevel = 0;
                        MainController.Instance.UpdateLevelPoints();
                        MainController.Instance.UpdateCoinsCount();
                        Windows.GetWindow<WindowDialog>().OpenInfo("Видимо вы переустановили игру. Опыт восстановлен с рейтинга Google Play.");
                    }
                }
                catch { }
            }
        });
    }

    public void TryShowLeaderboard()
    {
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate(ShowLeaderboard);
        }
        else
        {
            ShowLeaderboard();
        }
    }

    private void ShowLeaderboard(bool authenticated = true)
    {
        // ReportScore does nothing unless already signed in.
        ReportScore();

        if (authenticated)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI(levelLeaderboard, LeaderboardTimeSpan.AllTime, null);
            SaveManager.leaderboardShown = true;
            SaveManager.authSuccess = authenticated;
        }
    }

    void Awake()
    {
        Instance = this;
    }

}
