// Stand-in for Google Play Games sign-in and leaderboard (GooglePlayGames): signs in a local player (the
// PLAY_GAMES_SIGNIN=refuse setting refuses), keeps each board's best scores in leaderboard.txt beside
// PlayerPrefs, so they outlive a reinstall, loads them, and prints the leaderboard.
using System;
using System.IO;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan { AllTime }
    public enum UIStatus { Valid }
    public class PlayGamesClientConfiguration
    {
        public class Builder { public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration(); }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }
        internal static void Reset() { Instance = null; Social.Active = null; }
        /// <summary>
        /// The configuration is ignored.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = Instance ??= new PlayGamesPlatform());

        readonly LocalUser user = new LocalUser();
        public ILocalUser localUser => user;
        static string File => Path.Combine(Application.persistentDataPath, "leaderboard.txt");

        internal static Score[] Scores(string board) => !System.IO.File.Exists(File) ? new Score[0] :
            System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')).Where(p => p[0] == board)
                .Select(p => new Score { userID = p[1], userName = p[2], value = long.Parse(p[3]) }).ToArray();

        /// <summary>
        /// Scores go to the local file instead of Google's servers, and a user's stored score is
        /// replaced only by a higher one.
        /// </summary>
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { callback(false); return; }
            var lines = System.IO.File.Exists(File) ? System.IO.File.ReadAllLines(File).ToList() : new System.Collections.Generic.List<string>();
            var mine = Scores(board).FirstOrDefault(s => s.userID == user.id);
            if (mine == null || mine.value < score)
            {
                lines.RemoveAll(l => l.StartsWith(board + "\t" + user.id + "\t"));
                lines.Add($"{board}\t{user.id}\t{user.userName}\t{score}");
                Directory.CreateDirectory(Application.persistentDataPath);
                System.IO.File.WriteAllLines(File, lines);
            }
            callback(true);
        }

        public ILeaderboard CreateLeaderboard() => new Leaderboard();

        /// <summary>
        /// No leaderboard screen opens: the board's scores are logged highest first, and the
        /// callback always gets Valid.
        /// </summary>
        public void ShowLeaderboardUI(string board, LeaderboardTimeSpan span, Action<UIStatus> callback)
        {
            Engine.log($"[play games] leaderboard {board}:");
            int place = 0;
            foreach (var s in Scores(board).OrderByDescending(s => s.value)) Engine.log($"  {++place}. {s.userName} {s.value}");
            callback?.Invoke(UIStatus.Valid);
        }
    }

    class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName => Environment.GetEnvironmentVariable("PLAY_GAMES_USER") ?? "Player";
        public string id => "player:" + userName;
        public void Authenticate(Action<bool> callback)
        {
            authenticated = Environment.GetEnvironmentVariable("PLAY_GAMES_SIGNIN") != "refuse";
            Engine.log(authenticated ? "[play games] signed in as " + userName : "[play games] sign-in refused");
            callback(authenticated);
        }
    }

    class Score : IScore
    {
        public string userID { get; set; }
        public string userName;
        public long value { get; set; }
    }

    class Leaderboard : ILeaderboard
    {
        public string id { get; set; }
        public TimeScope timeScope { get; set; }
        public UserScope userScope { get; set; }
        public IScore[] scores { get; private set; } = new IScore[0];
        /// <summary>
        /// The time and user scopes are not applied: every stored score for the board id is loaded.
        /// </summary>
        public void LoadScores(Action<bool> callback)
        {
            scores = PlayGamesPlatform.Scores(id);
            callback(true);
        }
    }
}
