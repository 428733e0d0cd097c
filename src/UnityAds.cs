/*
 * Starts Unity Ads on supported platforms and shows two kinds of ads. A finished rewarded video
 * either continues the current game, found from the active scene name, or adds coins through
 * CoinController. The "video" placement is shown without a result callback. The single instance
 * survives scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour
{
    public static UnityAds instance;
    private string gameID = "YOUR_UNITY_ADS_GAME_ID";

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
            if (Advertisement.isSupported)
            {
                // The second argument is the test-mode flag, so live ads are requested.
                Advertisement.Initialize(gameID, false);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        MakeInstance();
    }

    public void ShowRewardedVideo()
    {
        // Shows the ad only when the "rewardedVideo" placement is ready; otherwise it just logs
        // and no callback ever runs.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Ad not loaded");
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded.");
                // Only the scenes "GamePlay", "GamePlay1" and "GamePlay2" get a continue; in any
                // other scene a finished video gives no reward.
                if (SceneManager.GetActiveScene().name == "GamePlay")
                {
                    GamePlayController.instance.AfterPressContinue();
                }
                else if (SceneManager.GetActiveScene().name == "GamePlay1")
                {
                    GamePlayController1.instance.AfterPressContinue();
                }
                else if (SceneManager.GetActiveScene().name == "GamePlay2")
                {
                    GamePlayController2.instance.AfterPressContinue();
                }
                break;
            // Skipped and failed videos only log, so a continue is given only for a finished view.
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    // ShowRewardedVideo_WatchVideo
    public void ShowRewardedVideo_WatchVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult_WatchVideo };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("Ad not loaded");
        }
    }

    private void HandleShowResult_WatchVideo(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("Video completed. User rewarded.");
                // Adds 40 coins through CoinController, so this relies on CoinController.instance
                // already existing.
                CoinController.instance.AddCoinWatchVideo();
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }

    // In Game - ShowSkipVideo
    public void ShowSkipVideoAds()
    {
        if (Advertisement.IsReady("video"))
        {
            // No ShowOptions are passed, so the result of this ad is never handled.
            Advertisement.Show("video");
        }
        else
        {
            Debug.Log("Ad not loaded");
        }
    }


}
