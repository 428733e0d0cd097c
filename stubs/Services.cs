// Stand-ins for the services the game calls, none of which is rebuilt here: the video ad service
// (UnityEngine.Advertisements), the sign-in and leaderboard service (Social,
// UnityEngine.SocialPlatforms) and the interstitial ad controller (AdsController). Each prints
// what it does.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static string gameId;
        static ShowResult? next;
        public static bool isSupported => true;
        public static void Initialize(string gameId, bool testMode)
        {
            Advertisement.gameId = gameId;
            Console.WriteLine("Ads: initialized for " + gameId);
        }
        public static bool IsReady(string placementId) => gameId != null;
        public static void Show(string placementId) => Console.WriteLine("Ads: showing " + placementId);
        /// <summary>Reports Finished, unless the host has set another result for this show.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            ShowResult result = next ?? ShowResult.Finished;
            next = null;
            Console.WriteLine("Ads: showing " + placementId + ", " + result);
            options.resultCallback?.Invoke(result);
        }

        /// <summary>For the host: how the next video shown with options ends.</summary>
        public static void SetNextResult(ShowResult result) => next = result;
        internal static void Reset()
        {
            gameId = null;
            next = null;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("Social: signed in");
                callback(true);
            }
        }

        static LocalUser user = new LocalUser();
        static readonly List<(string board, long score)> scores = new List<(string board, long score)>();
        public static ILocalUser localUser => user;
        public static IReadOnlyList<(string board, long score)> Scores => scores;
        /// <summary>Keeps the score on the named board; a report that names no board is refused.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool named = !string.IsNullOrEmpty(board);
            if (named) scores.Add((board, score));
            Console.WriteLine("Social: score " + score + (named ? " reported to " + board : " refused, no board"));
            callback(named);
        }
        public static void ShowLeaderboardUI() => Console.WriteLine("Social: leaderboard [" + string.Join(", ", scores) + "]");
        public static void ShowAchievementsUI() => Console.WriteLine("Social: achievements opened");
        internal static void Reset()
        {
            user = new LocalUser();
            scores.Clear();
        }
    }
}

/// <summary>
/// The interstitial ad controller, made like UnityAds: the first instance survives scene loads and
/// loads an ad; a later copy destroys itself.
/// </summary>
public class AdsController : UnityEngine.MonoBehaviour
{
    public static AdsController instance;
    public bool loaded;

    void Start()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            RequestInterstitial();
        }
    }

    public void RequestInterstitial()
    {
        loaded = true;
        System.Console.WriteLine("Ads: interstitial loaded");
    }

    public void ShowInterstitial()
    {
        System.Console.WriteLine(loaded ? "Ads: showing interstitial" : "Ads: no interstitial loaded");
        loaded = false;
    }
}
