/*
 * Scene-navigation handlers for home-screen buttons, each loading a scene by its constant name or
 * calling a shared singleton.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HomeScreenController : MonoBehaviour
{
    public const string gameplay = "GamePlay";
    public const string gameplay1 = "GamePlay1";
    public const string gameplay2 = "GamePlay2";
    public const string storescene = "StoreScene";

    public void playButton()
    {
        SceneManager.LoadScene(gameplay);
    }

    public void playButton1()
    {
        SceneManager.LoadScene(gameplay1);
    }
    
    public void playButton2()
    {
        // UnityAds is tried first. The AdsController interstitial is shown only when no UnityAds
        // instance exists, and a new one is requested right after it is shown. With neither
        // present, the scene still loads.
        if (UnityAds.instance != null)
        {
            UnityAds.instance.ShowSkipVideoAds();
        }
        else if (AdsController.instance != null)
        {
            AdsController.instance.ShowInterstitial();
            AdsController.instance.RequestInterstitial();
        }

        SceneManager.LoadScene(gameplay2);
    }

    public void toStoreScene()
    {
        SceneManager.LoadScene(storescene);
    }

    public void leaderBoardButton()
    {
        // Assumes a LeaderBoardController instance already exists; there is no null check here.
        LeaderBoardController.instance.OpenLeaderboards();
    }

    public void shareFBButton()
    {
    }

    public void openMoreAppsURL()
    {
        Application.OpenURL("link website to your Android store");
    }

    public void openAppURL()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
    }
}
