/*
 * Plays the classic mode, with turns and a save slot board, and checks it. The tests cover aiming
 * with dots that mirror at the walls, firing, turn ends, items and their lifetimes, the 40-coin
 * laser skill, losing and continuing, time scale buttons, saving and loading the board and each
 * slot, difficulty steps, block sprites and special items. Each test opens the mode with
 * playButton and then reads the game's singletons; Board turns the scene into a string so that a
 * reload can be compared with what was saved.
 */
using System;
using System.Linq;
using Stubs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GamePlayTests : Play
{
    GamePlayController Game => GamePlayController.instance;

    [Fact]
    public void Turn_aims_fires_costs_a_life_and_starts_the_next_turn_when_the_balls_are_back()
    {
        Open("playButton");
        Enemy block = The<Enemy>();
        Vector3 at = block.transform.localPosition;
        Assert.Equal(("1", 450f), (Game.score.text, at.y));

        // The mouse goes to the block's local position offset by (540, 960), which the test uses
        // as the screen centre.
        Do($"mouse {540 + at.x} {960 + at.y}", "down", "frames 2");
        Dot[] dots = All<Dot>().OrderBy(d => d.Index).ToArray();
        int hidden = Array.FindIndex(dots, d => !d.img.enabled);
        Assert.Equal(0.5f, dots[0].img.transform.localScale.x);
        Assert.InRange(hidden, 1, 24);
        // The first hidden dot touches layer mask 512 (1 << 9), so the dots are expected to stop
        // where the line meets that layer.
        Assert.True(dots[hidden].GetComponent<Collider2D>().IsTouchingLayers(512));
        Assert.All(dots.Skip(hidden), d => Assert.False(d.img.enabled));

        Do("up", "frames 2");
        GameObject ball = GameObject.Find("Ball(Clone)");
        Assert.True(Game.Run);
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.y > 0);
        // Once the ball is fired, the first dot shrinks from scale 0.5 to 0.
        Assert.Equal(0f, dots[0].img.transform.localScale.x);
        Touch(ball.transform, block);
        Do("frames 1");
        Assert.True(block == null);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));

        Touch(ball.transform, "ShotArea");
        Do("frames 31");
        // Thirty-one frames after the shot area, the turn is over: the score goes to 2, Run is
        // false and the ball is at rest on the player.
        Assert.Equal(("2", false, Vector2.zero), (Game.score.text, Game.Run, ball.GetComponent<Rigidbody2D>().velocity));
        Assert.Equal(Player.instance.transform.position, ball.transform.position);
        Assert.All(All<Enemy>(), e => Assert.Equal(450f, e.transform.localPosition.y));
        // After the turn, the items sit on two rows 150 apart, two at y 300 and two at y 450.
        Assert.Equal(new[] { 300f, 300f, 450f, 450f }, All<Item>().Select(i => i.transform.localPosition.y).OrderBy(y => y));
    }

    [Fact]
    public void Items_give_a_ball_a_coin_a_blast_and_two_lasers_and_go_at_their_time()
    {
        Open("playButton");
        GameObject ball = Shoot();
        Transform group = IBAC.instance.item_group;
        Enemy block = The<Enemy>();
        block.life = 5;

        GameObject extraBall = Place(IBAC.instance.ball, group, 0, 0);
        Touch(ball.transform, extraBall.transform);
        // Until the turn ends, a collected ball shows only in temp_numberclone (2), while
        // numberClone stays 1.
        Assert.Equal((1, 2), (Player.instance.numberClone, Player.instance.temp_numberclone));
        Touch(ball.transform, Place(IBAC.instance.coin, group, 0, 0).transform);
        Assert.Equal((1, "1"), (Pref("COIN"), Game.cointext.text));

        GameObject horizontal = Place(IBAC.instance.laserItem_Horizontal, group, 0, 0);
        GameObject vertical = Place(IBAC.instance.laserItem_Vertical, group, 0, 0);
        Touch(ball.transform, horizontal.transform);
        Touch(ball.transform, vertical.transform);
        // Each laser item fires a pair of beams, one in each direction, -1 and 1.
        Assert.Equal(new[] { -1, 1 }, All<LaserBeam_Horizontal>().Select(l => l.direction).OrderBy(d => d));
        Assert.Equal(new[] { -1, 1 }, All<LaserBeam_Vertical>().Select(l => l.direction).OrderBy(d => d));
        Touch(The<LaserBeam_Horizontal>(), block);
        Touch(The<LaserBeam_Vertical>(), block);
        // One hit from each beam takes one life each, so 5 drops to 3.
        Assert.Equal(3, block.life);
        GameObject bounce = Place(IBAC.instance.bounceItem, group, 0, 0);
        Touch(ball.transform, bounce.transform);

        Touch(ball.transform, Place(IBAC.instance.boomItem, group, 0, 0).transform);
        Touch(GameObject.Find("BoomEffect(Clone)").transform, block);
        // The blast takes the remaining 3 life in one touch.
        Assert.Equal(0, block.life);
        GameObject falling = Place(IBAC.instance.coin, group, 0, 0);
        Touch(falling.transform, "DestroyItem");
        Do("frames 1");
        Assert.True(extraBall == null && falling == null);
        // The ball item and the falling coin are gone after one frame, while the laser and bounce
        // items stay until the turn ends.
        Assert.True(horizontal != null && vertical != null && bounce != null);

        Touch(ball.transform, "ShotArea");
        Do("frames 90");
        // When the turn ends, the ball gathered earlier counts, so numberClone becomes 2.
        Assert.Equal(2, Player.instance.numberClone);
        Assert.True(horizontal == null && vertical == null && bounce == null);
        Assert.Empty(All<LaserBeam_Horizontal>());
        Assert.Empty(All<LaserBeam_Vertical>());
    }

    [Fact]
    public void Laser_skill_needs_40_coins_and_no_shot_under_way_and_its_end_starts_the_next_turn()
    {
        Open("playButton");
        GameObject button = Skill.instance.btn_Skill01;
        // Thirty-nine coins are one short, so the first press does nothing.
        CoinController.instance.AddCoinToDevice(39);
        Do("click Skill.func_Skill01");
        CoinController.instance.AddCoinToDevice(1);
        GameObject ball = Shoot();
        // Forty coins are not enough while a ball is in flight.
        Do("click Skill.func_Skill01");
        Assert.Empty(All<LaserBeam_Skill>());
        Touch(ball.transform, "ShotArea");
        Do("frames 31");

        Do("click Skill.func_Skill01");
        Assert.Equal((7, 0, "0", false), (All<LaserBeam_Skill>().Length, Pref("COIN"), Game.cointext.text, button.GetComponent<Button>().interactable));
        // Balls cannot be fired while the skill runs.
        Assert.Equal(Vector2.zero, Shoot().GetComponent<Rigidbody2D>().velocity);
        Do("frames 90");
        Assert.Empty(All<LaserBeam_Skill>());
        // The skill's end counts as a turn, so the score goes to 3 when the beams vanish after 90
        // frames.
        Assert.Equal("3", Game.score.text);
        Do("frames 31");
        Assert.True(button.GetComponent<Button>().interactable);
    }

    [Fact]
    public void Losing_shows_score_and_best_then_continue_pause_speed_tutorial_and_restart_work()
    {
        Open("playButton");
        Assert.True(Game.tutorialPanel.activeSelf);
        Do("click GamePlayController.func_BackFromTutorialToHome");
        Assert.False(Game.tutorialPanel.activeSelf);

        Touch(The<Enemy>(), "DeadLine");
        Assert.Equal((true, "1", "1", 1), (Game.losePanel.activeSelf, Game.scoretextpanel.text, Game.hstextpanel.text, Pref("HS")));
        // A skipped video keeps the lose panel up; the next press uses the default ad result,
        // which finishes, and so continues.
        Do("ad Skipped", "click GamePlayController.oneMoreLifeToAds");
        Assert.True(Game.losePanel.activeSelf);
        Do("click GamePlayController.oneMoreLifeToAds");
        Assert.Equal((false, false), (Game.losePanel.activeSelf, Game.IsLose));

        Do("click GamePlayController.pauseButton");
        Assert.Equal((0f, true), (Time.timeScale, Game.pausePanel.activeSelf));
        Do("click GamePlayController.resumeButton");
        Assert.Equal((1f, false), (Time.timeScale, Game.pausePanel.activeSelf));
        Do("click GamePlayController.f_IncreaseTimeScale");
        Assert.Equal(2f, Time.timeScale);
        Do("click GamePlayController.f_NormalTimeScale", "click GamePlayController.func_ShowTutorial");
        Assert.Equal((1f, true), (Time.timeScale, Game.tutorialPanel.activeSelf));

        GamePlayController before = Game;
        Assert.Contains("Ads: showing interstitial", Output(() => Do("click GamePlayController.restartButton", "frames 2")));
        // Restart builds a new controller within two frames, and this time the tutorial is not
        // shown.
        Assert.NotSame(before, Game);
        Assert.False(Game.tutorialPanel.activeSelf);
    }

    [Fact]
    public void Home_saves_the_board_continue_puts_it_back_and_a_lost_round_leaves_no_save()
    {
        Open("playButton");
        Touch(Shoot().transform, "ShotArea");
        Do("frames 40");
        string board = Board();
        // Going home after a turn and playing again offers the saved game, with no blocks until
        // the player picks.
        Do("click GamePlayController.homeButton", "frames 1", "click HomeScreenController.playButton", "frames 2");
        Assert.True(Game.panel_Loadgame.activeSelf);
        Assert.Empty(All<Enemy>());

        Do("pause", "click GamePlayController.f_LoadGame_Continue", "frames 40");
        Assert.Equal(board, Board());
        Assert.Equal("2", Game.score.text);
        PlayerPrefs.DeleteKey("SCORE");
        // The test deletes SCORE and expects the pause step to write it back as 2.
        Do("pause");
        Assert.Equal(2, Pref("SCORE"));

        Touch(The<Enemy>(), "DeadLine");
        Do("click GamePlayController.homeButton", "frames 1", "click HomeScreenController.playButton", "frames 2");
        // Losing clears the save, so the next game starts fresh at score 1 with no load panel.
        Assert.False(PlayerPrefs.HasKey("SCORE"));
        Assert.Equal((false, "1"), (Game.panel_Loadgame.activeSelf, Game.score.text));
    }

    /// <summary>
    /// Each entry is a local position with life and Type for blocks, or with Type for items, sorted
    /// so that the order in which objects are found does not matter.
    /// </summary>
    static string Board() => string.Join(" ", All<Enemy>().Select(e => e.transform.localPosition + ":" + e.life + ":" + e.Type)
        .Concat(All<Item>().Select(i => i.transform.localPosition + ":" + i.Type)).OrderBy(s => s));

    [Fact]
    public void Every_save_slot_comes_back_to_the_slot_it_was_saved_in()
    {
        Open("playButton");
        foreach (Enemy e in All<Enemy>()) Object.Destroy(e.gameObject);
        foreach (Item i in All<Item>()) Object.Destroy(i.gameObject);
        SaveGameController save = SaveGameController.instance;
        save.SetValue_Score(3);
        for (int slot = 0; slot < 56; slot++)
        {
            // Every slot gets its own values; slot 7, for example, holds box 8, type 2 and item 2.
            save.SetValue_Boxs(slot, slot + 1);
            save.SetValue_Types(slot, slot % 5);
            save.SetValue_Items(slot, slot % 6 + 1);
        }
        // Continue loads the board, a turn passes, and home saves it again; each slot must come
        // back unchanged, so loading and saving use the same slot for each block and item.
        Do("frames 1", "click GamePlayController.f_LoadGame_Continue", "frames 31", "click GamePlayController.homeButton");
        for (int slot = 0; slot < 56; slot++)
            Assert.Equal((slot + 1, slot % 5, slot % 6 + 1), (save.GetValue_Boxs(slot), save.GetValue_Types(slot), save.GetValue_Items(slot)));
    }

    [Fact]
    public void Difficulty_steps_with_the_score()
    {
        Open("playButton");
        // Each step gives a score, the block count range and the life range, with both upper ends
        // exclusive; at score 25, for example, 3 to 5 blocks with life 10 to 24.
        var steps = new (int score, int min, int max, int lifeMin, int lifeMax)[] { (4, 1, 3, 2, 4), (5, 3, 4, 4, 5), (10, 3, 5, 5, 10), (25, 3, 6, 10, 25), (35, 3, 7, 25, 35) };
        foreach (var step in steps)
        {
            foreach (Enemy e in All<Enemy>()) Object.Destroy(e.gameObject);
            // The score is set one below the listed value, and then a turn is forced.
            Game.score_int = step.score - 1;
            Player.instance.startNextTurn = true;
            Do("frames 2");
            Assert.Equal((step.min, step.max, step.lifeMin, step.lifeMax), (Game.MinRangeRandom, Game.MaxRangeRandom, Game.rangeRandomMin, Game.rangeRandomMax));
            Assert.InRange(All<Enemy>().Length, step.min, step.max - 1);
            Assert.All(All<Enemy>(), e => Assert.InRange(e.life, step.lifeMin, step.lifeMax - 1));
        }
    }

    [Fact]
    public void Block_pictures_change_in_bands_of_ten_life_points()
    {
        Open("playButton");
        Enemy block = The<Enemy>();
        GameObject ball = Object.Instantiate(Player.instance.prefabCloneBall);
        // Each case pairs a life with the sprite expected after one hit; lives one apart at 11/12,
        // 71/72, 131/132 and 1001/1002 land on different sprites.
        var bands = new (int life, Sprite sprite)[] { (11, block.sprite1), (12, block.sprite2), (71, block.sprite7), (72, block.sprite1),
            (131, block.sprite6), (132, block.sprite1), (1001, block.sprite3), (1002, block.sprite7) };
        foreach (var band in bands)
        {
            block.life = band.life;
            Touch(ball.transform, block);
            Assert.Same(band.sprite, block.image.sprite);
        }
    }

    [Fact]
    public void Every_third_turn_brings_a_special_item()
    {
        Open("playButton");
        string[] special = { "BoomItem", "BounceItem", "LaserItem_Horizontal", "LaserItem_Vertical" };
        // The counts 2, 3, 2 mean that the third row in this sequence is the one with a special
        // item.
        foreach (int expected in new[] { 2, 3, 2 })
        {
            foreach (Item i in All<Item>()) Object.Destroy(i.gameObject);
            Do("frames 1", "click IBAC.randomPos");
            Item[] items = All<Item>();
            Assert.Equal(expected, items.Length);
            // Every row has types 1 and 2, the ball and the coin item.
            Assert.Equal(new[] { 1, 2 }, items.Select(i => i.Type).Where(t => t < 3).OrderBy(t => t));
            // A special item's Type picks its tag from the list, starting at Type 3.
            Assert.All(items.Where(i => i.Type >= 3), i => Assert.Equal(special[i.Type - 3], i.tag));
        }
    }

    [Fact]
    public void Aim_stays_upward_and_the_dots_mirror_at_the_walls()
    {
        Open("playButton");
        Do("mouse 0 300", "down", "frames 2");
        Vector3 aim = TrajectoryLine.instance.direction;
        // A mouse low on the left still gives an aim that points up and to the left.
        Assert.True(aim.x < 0 && aim.y > 0.1f);
        Dot[] dots = All<Dot>();
        Assert.Contains(dots, d => d.worldPos.x < -15.875f);
        Assert.All(dots, d => Assert.InRange(d.transform.position.x, -15.875f, 15.875f));
        // A dot past -15.875 is drawn mirrored at -31.75 - x; for example, a path point at -17 is
        // drawn at -14.75.
        Assert.All(dots.Where(d => d.worldPos.x <= -15.875f), d => Assert.Equal(-31.75f - d.worldPos.x, d.transform.position.x, 3));

        Do("mouse 0 0", "frames 1");
        // Moving the mouse to the bottom corner leaves the aim where it was.
        Assert.Equal(aim, TrajectoryLine.instance.direction);
    }
}
