/*
 * Tests the home screen, store, sound toggle and leaderboard by driving the game through the Play
 * base class. Each test starts from an empty prefs file, issues commands through Do and reads the
 * results back from PlayerPrefs, scene names, labels and console output. Output captures what the
 * stubs print, such as ads, social and URL lines. Some tests reload a scene and run a frame before
 * reading objects again.
 */
using System;
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class HomeTests : Play
{
    [Fact]
    public void Launch_writes_first_run_defaults_and_a_second_visit_keeps_one_of_each_singleton()
    {
        // A fresh launch must set the sound state and characters CR and CR1 to 1.
        Assert.Equal((1, 1, 1), (Pref("SoundState"), Pref("CR"), Pref("CR1")));
        // Range(2, 13) yields CR2 through CR14. HasKey checks that each key was written as 0, not
        // just that reading it falls back to 0.
        foreach (string key in Enumerable.Range(2, 13).Select(i => "CR" + i).Concat(new[] { "HS", "HS1", "HS2", "FirstTime" }))
            Assert.True(PlayerPrefs.HasKey(key) && Pref(key) == 0, key);
        Assert.Equal("0", Label("CoinText"));

        // Going to the store and back loads HomeScreen a second time, so any object that survives
        // scene loads could now be duplicated.
        Do("click HomeScreenController.toStoreScene", "frames 1", "click StoreController.BackButton", "frames 2");
        Assert.Equal("HomeScreen", Scene);
        // Exactly one instance of each of these nine types must remain after the second visit.
        foreach (Type type in new[] { typeof(BGSound), typeof(CoinController), typeof(HighScoreController), typeof(CharacterSave),
            typeof(Tutorial_FirstTime), typeof(LeaderBoardController), typeof(UnityAds), typeof(AdsController), typeof(SaveGameController) })
            Assert.Single(Object.FindObjectsOfType(type));
    }

    [Fact]
    public void Home_buttons_open_each_mode_the_store_the_board_and_the_links()
    {
        string[] buttons = { "playButton", "playButton1", "playButton2", "toStoreScene" };
        string[] scenes = { "GamePlay", "GamePlay1", "GamePlay2", "StoreScene" };
        for (int i = 0; i < 4; i++)
        {
            string said = Output(() => Do("click HomeScreenController." + buttons[i], "frames 1"));
            Assert.Equal(scenes[i], Scene);
            // Of the four buttons, only index 2 (playButton2, opening GamePlay2) should print a
            // video ad.
            Assert.Equal(i == 2, said.Contains("Ads: showing video"));
            // HomeScreen is reloaded and given a frame so the next button exists before it is
            // clicked.
            SceneManager.LoadScene("HomeScreen");
            Do("frames 1");
        }
        Assert.Contains("Social: leaderboard", Output(() => Do("click HomeScreenController.leaderBoardButton")));
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.app", Output(() => Do("click HomeScreenController.openAppURL")));
        Assert.Contains("OpenURL link website", Output(() => Do("click HomeScreenController.openMoreAppsURL")));
    }

    [Fact]
    public void Sound_toggle_mutes_everything_and_the_state_survives_a_restart()
    {
        Image button = The<MuteVolume>().btn_volume;
        Do("click MuteVolume.func_ModifyVolume");
        Assert.Equal((0f, "VolumeOff", 0), (AudioListener.volume, button.sprite.name, Pref("SoundState")));

        // Quitting and starting again on the same prefs file simulates a restart, so SoundState 0
        // must be read back as muted.
        Do("quit");
        Scenes.Start(1, prefs);
        Do("frames 1");
        Assert.Equal((0f, "VolumeOff"), (AudioListener.volume, The<MuteVolume>().btn_volume.sprite.name));
        Do("click MuteVolume.func_ModifyVolume");
        Assert.Equal((1f, "VolumeOn"), (AudioListener.volume, The<MuteVolume>().btn_volume.sprite.name));
    }

    [Fact]
    public void Coin_label_shows_the_balance()
    {
        CoinController.instance.AddCoinToDevice(7);
        // The label is read after a frame, once the new balance can be shown.
        Do("frames 1");
        Assert.Equal("7", Label("CoinText"));
    }

    [Fact]
    public void Background_fits_tall_and_other_screens()
    {
        Assert.NotNull(GameObject.Find("BG916"));
        Assert.Null(GameObject.Find("BG34"));
        // 768x1024 is a 3:4 screen, so BG916 gives way to BG34.
        Do("screen 768 1024", "frames 1");
        Assert.Null(GameObject.Find("BG916"));
        Assert.NotNull(GameObject.Find("BG34"));
    }

    [Fact]
    public void Store_buys_with_200_coins_selects_and_plays_an_owned_character_and_goes_back()
    {
        // With 0 coins the purchase fails, so CR2 stays locked and CR stays 1.
        Do("click HomeScreenController.toStoreScene", "frames 1", "click StoreController.Unlock 2");
        Assert.Equal((0, 1), (Pref("CR2"), Pref("CR")));

        // Five ad rewards bring the balance from 0 to 200, which is 40 coins each.
        for (int i = 0; i < 5; i++) Do("click StoreController.ShowAd");
        Assert.Equal(200, Pref("COIN"));
        // The purchase spends all 200 coins, unlocks CR2, selects it as CR 2 and stays in the
        // store.
        Do("click StoreController.Unlock 2", "frames 1");
        StoreController store = The<StoreController>();
        Assert.Equal((0, 1, 2, "StoreScene"), (Pref("COIN"), Pref("CR2"), Pref("CR"), Scene));
        Assert.Equal("Character2", store.CR2.GetComponent<Image>().sprite.name);
        Assert.Equal("Locked", store.CR3.GetComponent<Image>().sprite.name);
        Assert.Equal(store.CR2.transform.position, store.cover.transform.position);

        // Character 1 is already owned, so clicking it selects it and starts GamePlay.
        Do("click StoreController.Unlock 1", "frames 1");
        Assert.Equal(("GamePlay", 1), (Scene, Pref("CR")));
        SceneManager.LoadScene("StoreScene");
        Do("frames 1", "key Escape", "frames 1");
        Assert.Equal("HomeScreen", Scene);
    }

    [Fact]
    public void Leaderboard_signs_in_at_start_gets_the_best_of_a_lost_round_and_opens()
    {
        Assert.True(Social.localUser.authenticated);
        Open("playButton");
        // The enemy touching DeadLine loses the round with a score of 1, and that score is
        // reported to the HighScore board.
        Touch(The<Enemy>(), "DeadLine");
        Assert.Equal(new[] { ("HighScore", 1L) }, Social.Scores);
        Do("click GamePlayController.homeButton", "frames 1");
        Assert.Contains("Social: leaderboard [(HighScore, 1)]", Output(() => Do("click HomeScreenController.leaderBoardButton")));
    }
}
