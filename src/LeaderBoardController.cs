/*
 * Signs the local user in to the platform's social service through Unity's Social API, then opens
 * its leaderboard and achievement screens or reports scores. Sign-in starts once, when the first
 * instance is registered, and again if leaderboards are requested while signed out. Every report
 * is skipped unless the user is already authenticated. Scores go to the board ids "HighScore",
 * "HighScore1" and "HighScore2".
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderBoardController : MonoBehaviour
{
    public static LeaderBoardController instance;

    private const string _leaderboard_IOS = "HighScore";
    private const string _leaderboard_Android = "";

    private const string _leaderboard_IOS1 = "HighScore1";
    private const string _leaderboard_Android1 = "";

    private const string _leaderboard_IOS2 = "HighScore2";
    private const string _leaderboard_Android2 = "";

    void Start()
    {
        // Registration happens in Start rather than Awake, so during the first frame instance is
        // still null for other scripts that read it in their own Awake.
        MakeInstance();
    }

    void MakeInstance()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);

            // Starts sign-in only for the instance that is kept, so a duplicate is destroyed
            // without showing a second login.
            LoginGameCenter(); // báô đăng nhập
        }
    }

    public void OpenLeaderboards()
    {
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
        else
        {
            // When the user is signed out, this call only starts sign-in, and the leaderboard
            // screen does not open afterwards; the player must ask again.
            LoginGameCenter();
        }
    }

    public void OpenAchivements()
    {
        // While the user is signed out, nothing happens and no sign-in is started.
        if (Social.localUser.authenticated)
        {
            Social.ShowAchievementsUI();
        }
    }

    public void LoginGameCenter()
    {
        if (!Social.localUser.authenticated)
        {
            // Authenticate reports back through this callback; the result is only logged and does
            // not change any state here.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    Debug.Log("Login thanh cong nha cu");
                }
                else
                {
                    Debug.Log("Can not login. Please input your account to game center.");
                }
            });
        }
    }

    public void ReportScore(int _score)
    {
        // A score sent while signed out is dropped and not queued; the success callback only logs.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(_score, _leaderboard_IOS, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Chaged HighScore");
                }
            });
        }
    }

    /// <summary>
    /// Reports to the GamePlay1 board, as ReportScore and ReportScore2 report to theirs.
    /// </summary>
    public void ReportScore1(int _score)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(_score, _leaderboard_IOS1, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Chaged HighScore");
                }
            });
        }
    }

    public void ReportScore2(int _score)
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(_score, _leaderboard_IOS2, (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Chaged HighScore");
                }
            });
        }
    }
}
