/*
 * Plays the first game mode through Play's scripted steps (mouse moves, presses, clicks, frame
 * counts, ad results) and checks what follows. The tests cover when waves fall and how fast, how
 * the ball queue fires along the aim, what each item does, the laser skill with its video reward,
 * and the lose, continue, pause and restart flow. They also cover boss waves, shape pictures and
 * special item rows. Each test opens the mode with the button named playButton1 and then reads the
 * game's singletons directly.
 */
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GamePlay1Tests : Play
{
    GamePlayController1 Game => GamePlayController1.instance;

    /// <summary>
    /// First throws when no clone ball is moving, so callers use it only while a ball is in flight.
    /// </summary>
    static CloneBall1 Flying() => All<CloneBall1>().First(b => b.mrigid.velocity != Vector2.zero);

    [Fact]
    public void Waves_fall_every_ten_seconds_the_queue_fires_along_the_aim_and_hits_score()
    {
        Open("playButton1");
        Enemy1 shape = The<Enemy1>();
        float y = shape.transform.localPosition.y;
        Assert.Equal(14, All<Enemy1>().Length);
        // Right after opening, the front of the queue is already moving straight up at (0, 15).
        Assert.Equal(new Vector2(0, 15), Flying().mrigid.velocity);

        // Dragging from (540, 1500) to (1000, 1000) is expected to swing the aim to the right,
        // checked next by aim.x > 0.1.
        Do("mouse 540 1500", "down", "frames 1", "mouse 1000 1000", "frames 1", "up");
        Vector2 aim = TrajectoryLine1.instance.direction;
        Assert.True(aim.x > 0.1f);
        Do("frames 13");
        // Single requires exactly one ball moving at aim * 15, so the queue is expected to fire
        // one more ball along the new aim within those 13 frames.
        CloneBall1 ball = All<CloneBall1>().Single(b => b.mrigid.velocity == aim * 15);
        Touch(ball, shape);
        Do("frames 1");
        Assert.True(shape == null);
        Assert.Equal("1", Game.score.text);
        // The shot area stops the ball, and 60 frames later it is sent off again along the same
        // aim.
        Touch(ball, "ShotArea1");
        Assert.Equal(Vector2.zero, ball.mrigid.velocity);
        Do("frames 60");
        Assert.Equal(aim * 15, ball.mrigid.velocity);

        Enemy1 other = The<Enemy1>();
        y = other.transform.localPosition.y;
        Do("frames 100");
        // 100 frames move a shape down 50, so shapes fall 0.5 per frame.
        Assert.Equal(y - 50, other.transform.localPosition.y, 1);
        Do("frames 380");
        // One shape was destroyed, so 14 drop to 13, and no wave comes in these 380 frames.
        Assert.Equal(13, All<Enemy1>().Length);
        Do("frames 10");
        // Ten more frames bring the next wave, which adds four shapes (13 to 17).
        Assert.Equal(17, All<Enemy1>().Length);
    }

    [Fact]
    public void Items_add_a_queued_ball_a_coin_a_blast_lasers_a_bounce_and_a_freeze()
    {
        Open("playButton1");
        IBAC1 items = IBAC1.instance;
        Transform group = items.item_group;
        CloneBall1 ball = Flying();
        int queued = Player1.instance.listCloneBall.Count;
        Touch(ball, Place(items.ball, group, 0, 0).transform);
        // One ball item raises numberClone to 6, updates its label and adds one ball to the queue.
        Assert.Equal((6, "6", queued + 1), (Player1.instance.numberClone, Player1.instance.numberCloneText.text, Player1.instance.listCloneBall.Count));
        Touch(ball, Place(items.coin, group, 0, 0).transform);
        Assert.Equal((1, "1"), (Pref("COIN"), Game.cointext.text));
        Touch(ball, Place(items.boomItem, group, 0, 0).transform);
        Assert.NotNull(GameObject.Find("BoomEffect(Clone)"));
        Touch(ball, Place(items.laserItem_Horizontal, group, 0, 0).transform);
        Touch(ball, Place(items.laserItem_Vertical, group, 0, 0).transform);
        Assert.Equal((2, 2), (All<LaserBeam_Horizontal>().Length, All<LaserBeam_Vertical>().Length));

        GameObject bounce = Place(items.bounceItem, group, 0, 0);
        Touch(ball, bounce.transform);
        // The bounce item makes the speed 1.5 times the normal 15, that is 22.5, and 19 frames
        // later it is back to 15.
        Assert.Equal(22.5f, ball.mrigid.velocity.magnitude, 3);
        Do("frames 19");
        Assert.Equal(15f, ball.mrigid.velocity.magnitude, 3);

        Enemy1 shape = The<Enemy1>();
        Touch(ball, Place(items.freezeTimeItem, group, 0, 0).transform);
        float y = shape.transform.localPosition.y;
        Do("frames 120");
        Assert.True(items.isFreeze);
        // While frozen, a shape keeps its height for 120 frames.
        Assert.Equal(y, shape.transform.localPosition.y);
        Assert.True(bounce == null);
        // By 242 frames after the freeze item, the freeze has ended and shapes fall again.
        Do("frames 122");
        Assert.False(items.isFreeze);
        Assert.True(shape.transform.localPosition.y < y);
    }

    [Fact]
    public void Skill_popup_fires_seven_lasers_for_40_coins_and_a_finished_video_gives_40()
    {
        Open("playButton1");
        Skill1 skill = The<Skill1>();
        Do("click Skill1.ShowPopUpSkill", "click Skill1.func_Skill01");
        // With no coins, the skill button fires nothing and leaves the panel open.
        Assert.Equal((true, 0), (skill.SkillPanel.activeSelf, All<LaserBeam_Skill1>().Length));
        Do("ad Failed", "click Skill1.WatchVideo");
        // A failed video closes the panel and gives no coins.
        Assert.Equal((false, 0), (skill.SkillPanel.activeSelf, Pref("COIN")));

        // With the default ad result, the video finishes, and one frame later the coin label reads
        // 40.
        Do("click Skill1.WatchVideo", "frames 1");
        Assert.Equal("40", Label("CoinText"));
        Do("click Skill1.ShowPopUpSkill", "click Skill1.func_Skill01");
        Button button = skill.btn_Skill01.GetComponent<Button>();
        // Forty coins buy exactly one use: seven lasers, coins back to 0, the panel shut and the
        // button disabled.
        Assert.Equal((7, 0, false, false), (All<LaserBeam_Skill1>().Length, Pref("COIN"), skill.SkillPanel.activeSelf, button.interactable));
        Do("frames 90");
        // After 90 frames the lasers are gone and the button can be pressed again.
        Assert.Equal((0, true), (All<LaserBeam_Skill1>().Length, button.interactable));
    }

    [Fact]
    public void Losing_shows_best_and_an_ad_then_continue_pause_tutorial_restart_and_home_work()
    {
        Open("playButton1");
        Assert.True(Game.tutorialPanel.activeSelf);
        Do("click GamePlayController1.func_CloseTutorial");
        Assert.False(Game.tutorialPanel.activeSelf);
        // One shape is hit first so that the score is 1 when the game is lost.
        Touch(Flying(), The<Enemy1>());
        Do("frames 1");

        Assert.Contains("Ads: showing interstitial", Output(() => Touch(The<Enemy1>(), "DeadLine")));
        // Losing is expected to stop time, store the best score under HS1 and report it to the
        // board named HighScore1.
        Assert.Equal((true, 0f, 1, "1", ("HighScore1", 1L)), (Game.losePanel.activeSelf, Time.timeScale, Pref("HS1"), Game.hstextpanel.text, Social.Scores.Last()));
        // The continue button relies on the default ad result, so the video finishes and play
        // resumes at time scale 1.
        Do("click GamePlayController1.oneMoreLifeToAds");
        Assert.Equal((false, 1f), (Game.losePanel.activeSelf, Time.timeScale));

        Assert.Contains("Ads: showing interstitial", Output(() => Do("click GamePlayController1.pauseButton")));
        Assert.Equal((0f, true), (Time.timeScale, Game.pausePanel.activeSelf));
        Do("click GamePlayController1.resumeButton", "click GamePlayController1.func_ShowTutorial");
        Assert.Equal((1f, false, true), (Time.timeScale, Game.pausePanel.activeSelf, Game.tutorialPanel.activeSelf));

        RestartThenHome<GamePlayController1>("GamePlayController1.restartButton", "GamePlayController1.homeButton");
    }

    [Fact]
    public void Every_tenth_wave_is_a_boss_over_two_columns()
    {
        Open("playButton1");
        for (int wave = 1; wave <= 10; wave++)
        {
            // A negative timer is expected to make the next wave spawn within the two frames that
            // follow.
            Game.timeSpawnEnemies = -1;
            Do("frames 2");
            // Only the tenth wave has a shape with x scale 2.
            Assert.Equal(wave == 10 ? 1 : 0, All<Enemy1>().Count(e => e.transform.localScale.x == 2));
        }
        Enemy1 boss = All<Enemy1>().Single(e => e.transform.localScale.x == 2);
        // The boss's x is 75 off a 150 grid measured from -450; for example x = -375 gives (75) %
        // 150 = 75.
        Assert.Equal(75f, (boss.transform.localPosition.x + 450) % 150);
        Assert.InRange(boss.life, 2, 3);
    }

    [Fact]
    public void Shape_pictures_follow_fixed_bands_then_the_share_of_the_top_life()
    {
        Open("playButton1");
        Enemy1 shape = The<Enemy1>();
        GameObject ball = Object.Instantiate(Player1.instance.prefabCloneBall);
        // Each case is a life value, the top life value, the expected sprite index and whether the
        // text is white. The first four use a top of 2, so the band comes from life alone; the
        // last two use a top of 100, where 41 gives sprite 2 and 61 gives sprite 4.
        var cases = new (int life, int top, int sprite, bool white)[] { (5, 2, 0, false), (15, 2, 1, false), (45, 2, 4, true), (76, 2, 4, true), (41, 100, 2, false), (61, 100, 4, true) };
        foreach (var c in cases)
        {
            (shape.life, shape.rangeRandomMax) = (c.life, c.top);
            Touch(ball.transform, shape);
            // A red channel of 1 is how the test tells white text from other colours.
            Assert.Equal((shape.sprites[c.sprite], c.white), (shape.image.sprite, shape.text.color.r == 1));
        }
    }

    [Fact]
    public void Every_third_item_row_brings_one_of_the_five_special_items()
    {
        Open("playButton1");
        // The row the game starts with is removed, so each count below covers only the row that
        // was just made.
        foreach (Item1 item in All<Item1>()) Object.Destroy(item.gameObject);
        var special = new System.Collections.Generic.HashSet<string>();
        for (int call = 1; call <= 90; call++)
        {
            Do("frames 1", "click IBAC1.randomPos 0");
            Item1[] items = All<Item1>();
            // Calls 1, 4, 7 and so on give three items; the others give two.
            Assert.Equal(call % 3 == 1 ? 3 : 2, items.Length);
            special.UnionWith(items.Select(i => i.tag).Where(t => t != "IncreaseBall" && t != "Coin"));
            foreach (Item1 item in items) Object.Destroy(item.gameObject);
        }
        // Over 90 calls, all five special tags show up at least once.
        Assert.Equal(new[] { "BoomItem", "BounceItem", "FreezeTimeItem", "LaserItem_Horizontal", "LaserItem_Vertical" }, special.OrderBy(t => t));
    }
}
