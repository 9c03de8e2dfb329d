// Stand-in for the Google Play Games plug-in: PlayGamesPlatform as Unity's Social platform, over a client
// that signs in the device's player and keeps the best score of each leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    /// <summary>The Social platform of Play Games: hands sign-in, scores and the leaderboard UI to its client.</summary>
    public class PlayGamesPlatform : ISocialPlatform
    {
        readonly PlayGamesLocalUser user;

        PlayGamesPlatform(IPlayGamesClient client)
        {
            Client = client;
            user = new PlayGamesLocalUser(client);
        }

        /// <summary>When true, the plug-in's debug lines (OurUtils.Logger.d) are printed.</summary>
        public static bool DebugLogEnabled { get; set; }

        /// <summary>The platform made by Activate; null before it.</summary>
        public static PlayGamesPlatform Instance { get; private set; }

        /// <summary>The client every call goes to (a NativeClient on the device, a DummyClient in the editor).</summary>
        public IPlayGamesClient Client { get; }

        public ILocalUser localUser => user;

        /// <summary>Makes the platform, with the default configuration, and makes it Unity's Social.Active.</summary>
        public static PlayGamesPlatform Activate()
        {
            GooglePlayGames.OurUtils.Logger.d("Activating PlayGamesPlatform.");
            var config = PlayGamesClientConfiguration.DefaultConfiguration;
            Instance = new PlayGamesPlatform(PlayGamesClientFactory.GetPlatformPlayGamesClient(config));
            Social.Active = Instance;
            return Instance;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            GooglePlayGames.OurUtils.Logger.d("ReportScore: score=" + score + ", board=" + board);
            Client.SubmitScore(board, score, callback);
        }

        public void ShowLeaderboardUI() => Client.ShowLeaderboardUI();
    }

    /// <summary>The signed-in player as Unity's Social sees it; the client answers for it.</summary>
    class PlayGamesLocalUser : ILocalUser
    {
        readonly IPlayGamesClient client;

        internal PlayGamesLocalUser(IPlayGamesClient client)
        {
            this.client = client;
        }

        public bool authenticated => client.IsAuthenticated();

        public void Authenticate(Action<bool> callback) => client.Authenticate(callback);
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>What the platform needs from a Play Games client.</summary>
    public interface IPlayGamesClient
    {
        /// <summary>Signs the player in; the callback gets whether it worked.</summary>
        void Authenticate(Action<bool> callback);

        bool IsAuthenticated();

        /// <summary>Submits a score to a leaderboard; the callback gets whether it was accepted.</summary>
        void SubmitScore(string leaderboardId, long score, Action<bool> callback);

        void ShowLeaderboardUI();
    }

    /// <summary>The client's settings; the game only ever uses the defaults, which ask for nothing extra.</summary>
    public struct PlayGamesClientConfiguration
    {
        public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
    }

    /// <summary>The editor's client: there are no Play services, so sign-in fails and every call only logs.</summary>
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback)
        {
            LogUsage("Authenticate");
            callback?.Invoke(false);
        }

        public bool IsAuthenticated()
        {
            LogUsage("IsAuthenticated");
            return false;
        }

        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            LogUsage("SubmitScore");
            callback?.Invoke(false);
        }

        public void ShowLeaderboardUI() => LogUsage("ShowLeaderboardUI");

        static void LogUsage(string method) =>
            GooglePlayGames.OurUtils.Logger.d("DummyClient." + method + ": no Play Games in the editor.");
    }
}

namespace GooglePlayGames.Native
{
    using GooglePlayGames.Android;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.OurUtils;

    /// <summary>The device's client: signs in the player the AndroidClient names and keeps each leaderboard's best score.</summary>
    public class NativeClient : IPlayGamesClient
    {
        readonly AndroidClient androidClient;
        readonly SortedDictionary<string, long> bestScores = new SortedDictionary<string, long>(StringComparer.Ordinal);
        string playerName;

        /// <summary>The default configuration asks for nothing beyond sign-in, so config holds nothing to keep.</summary>
        public NativeClient(PlayGamesClientConfiguration config, AndroidClient androidClient)
        {
            this.androidClient = androidClient;
        }

        public void Authenticate(Action<bool> callback)
        {
            playerName = androidClient.PlayerName;
            Logger.d("Signed in as " + playerName + " (id " + androidClient.PlayerId + ").");
            callback?.Invoke(true);
        }

        public bool IsAuthenticated() => playerName != null;

        /// <summary>Keeps the score when it beats the board's best; every score is accepted.</summary>
        public void SubmitScore(string leaderboardId, long score, Action<bool> callback)
        {
            if (!bestScores.TryGetValue(leaderboardId, out long best) || score > best)
            {
                bestScores[leaderboardId] = score;
                Logger.d("New best score " + score + " on " + leaderboardId + ".");
            }
            else
            {
                Logger.d("Score " + score + " on " + leaderboardId + " does not beat " + best + ".");
            }
            callback?.Invoke(true);
        }

        /// <summary>The best score kept for the leaderboard, 0 when none was submitted.</summary>
        public long BestScore(string leaderboardId) =>
            bestScores.TryGetValue(leaderboardId, out long best) ? best : 0;

        /// <summary>Prints each leaderboard with its best score.</summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("Play Games leaderboards of " + playerName + ":");
            foreach (KeyValuePair<string, long> board in bestScores)
                Debug.Log("  " + board.Key + ": " + board.Value);
        }
    }
}

namespace GooglePlayGames.Android
{
    /// <summary>The Android side the NativeClient runs over: the player signed in on the device.</summary>
    public class AndroidClient
    {
        public string PlayerId { get; } = "local-player";
        public string PlayerName { get; } = "Player";
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        /// <summary>Prints a debug line, only while PlayGamesPlatform.DebugLogEnabled is set.</summary>
        public static void d(string msg)
        {
            if (PlayGamesPlatform.DebugLogEnabled) Debug.Log("[Play Games Plugin " + PluginVersion.VersionString + "] DEBUG: " + msg);
        }
    }
}
