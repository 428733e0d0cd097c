/*
 * Plays the second game mode, where blocks rise from below, and checks it. The tests cover the
 * aiming arc, the throw and its return, how far rows rise, coin and bomb items, losing once, the
 * continue, pause, tutorial and rate buttons, and how block life maps to sprites. Each test opens
 * the mode with playButton2 and reads GamePlayController2.instance and the scene's objects.
 */
using System.Linq;
using Stubs;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GamePlay2Tests : Play
{
    GamePlayController2 Game => GamePlayController2.instance;

    [Fact]
    public void Round_rises_two_rows_shows_the_arc_throws_hits_and_the_catch_brings_the_next_wave()
    {
        Open("playButton2");
        Enemy2 block = Game.enemies[0];
        // At the start every block sits on one of two rows, y = -3.8 or -4.9, within the tolerance
        // of the Near comparer.
        Assert.All(Game.enemies, e => Assert.Contains(e.transform.position.y, new[] { -3.8f, -4.9f }, new Near()));
        Player2 player = The<Player2>();
        Renderer look = player.ball.GetComponent<Renderer>();
        Assert.Equal(("Player", 4), (look.sortingLayerName, look.sortingOrder));
        Do("click Player2.TouchDown", "mouse 700 1500", "down", "frames 2");
        // While the finger is held, all aim dots are drawn, and the tenth dot lies below the
        // first, so the path arcs downward.
        Assert.All(player.dot, d => Assert.True(d.GetComponent<Renderer>().enabled));
        Assert.True(player.dot[9].position.y < player.dot[0].position.y);

        Do("up", "click Player2.TouchUp", "frames 1");
        Rigidbody2D ball = player.ball.mrigid;
        Assert.True(ball.simulated && ball.velocity != Vector2.zero);
        Touch(player.ball, block);
        Do("frames 1");
        Assert.True(block == null);
        Assert.Equal("1", Game.textScoreInGamePlay.text);

        Enemy2 next = Game.enemies.FirstOrDefault();
        float y = next == null ? 0 : next.transform.position.y;
        Touch(player.ball, "Shot");
        Do("frames 60");
        // After the shot area and 60 frames, the ball is no longer simulated and is back at the
        // player's position.
        Assert.Equal((false, player.transform.position), (ball.simulated, player.ball.transform.position));
        Assert.NotEmpty(Game.enemies);
        // With every block low, a row rises 2.2 per turn.
        if (next != null) Assert.Equal(y + 2.2f, next.transform.position.y, 3);
        Touch(player.ball, The<Item2>());
        Do("frames 1");
        Assert.Equal((1, "1"), (Pref("COIN"), Game.textCoin.text));
        Assert.Empty(All<Item2>());

        Enemy2 strong = Game.enemies[0];
        strong.maxLife = 5;
        strong.SetLife(6);
        Touch(player.ball, strong);
        // A life above maxLife is expected to show the last sprite, index 3.
        Assert.Same(strong.sprites[3], strong.spriteRenderer.sprite);
    }

    [Fact]
    public void A_block_at_the_top_loses_once_and_continue_leaves_the_low_blocks()
    {
        Open("playButton2");
        Player2_Ball ball = The<Player2_Ball>();
        Touch(ball, Game.enemies[0]);
        for (int wave = 0; wave < 2; wave++)
        {
            Touch(ball, "Shot");
            Do("frames 60");
        }
        Enemy2 high = Game.enemies[0];
        // The first block is moved to y 4.9 so that it is the one at the top.
        high.transform.position = new Vector3(high.transform.position.x, 4.9f, 0);
        Enemy2[] low = Game.enemies.Skip(1).ToArray();

        Assert.Contains("Ads: showing interstitial", Output(() => Touch(high, "DeadLine")));
        // A second block reaching the dead line must not lose again: later checks expect one score
        // report and the low blocks still in place.
        Touch(low[0], "DeadLine");
        Do("frames 1");
        Assert.Equal((true, "1", "1", 1, ("HighScore2", 1L)), (Game.panelLose.activeSelf, Game.textScoreInLosePanel.text, Game.textHighScoreInLosePanel.text, Pref("HS2"), Social.Scores.Single()));
        Assert.True(high == null);
        Assert.All(low, e => Assert.True(e != null));
        Do("click Player2.TouchDown", "down", "frames 1", "up", "click Player2.TouchUp");
        // A throw made while the game is lost does not launch the ball.
        Assert.False(ball.mrigid.simulated);

        Do("click GamePlayController2.f_ContinueGameButton");
        Assert.Equal((false, false, false), (Game.panelLose.activeSelf, Game.buttonContinueAds.activeSelf, Game.isLose));
        Do("click GamePlayController2.f_ShowPausePanel");
        Assert.Equal((true, true), (Game.isPause, Game.panelPause.activeSelf));
        Do("click GamePlayController2.f_UnShowPausePanel", "click GamePlayController2.f_ShowTutorialPanel");
        Assert.Equal((false, true), (Game.panelPause.activeSelf, Game.panelTutorial.activeSelf));
        Do("click GamePlayController2.f_UnShowTutorialPanel");
        Assert.Equal((false, false), (Game.isPause, Game.panelTutorial.activeSelf));
        // The rate button is expected to print an OpenURL line for the game's store page.
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.ballgame", Output(() => Do("click GamePlayController2.f_RateButton")));

        RestartThenHome<GamePlayController2>("GamePlayController2.f_RestartButton", "GamePlayController2.f_HomeButton");
    }

    [Fact]
    public void Rows_rise_two_lines_while_every_block_is_low_else_one()
    {
        Open("playButton2");
        Player2_Ball ball = The<Player2_Ball>();
        Enemy2 block = Game.enemies[0];
        float y = block.transform.position.y;
        Touch(ball, "Shot");
        // While every block is low, the target is 2.2 higher, that is two rows of 1.1.
        Assert.Equal(y + 2.2f, block.TargetPos.y, 3);
        Do("frames 60");
        block.transform.position = new Vector3(block.transform.position.x, 3, 0);
        Touch(ball, "Shot");
        // Once a block has been raised to y 3, rows rise only one step, so 3 becomes 4.1.
        Assert.Equal(3 + 1.1f, block.TargetPos.y, 3);
    }

    [Fact]
    public void The_fourth_row_start_brings_a_coin_the_ninth_a_bomb_that_clears_a_block()
    {
        Open("playButton2");
        // Calls to CreateItem are numbered 3 to 13, and only those that add an item are kept,
        // written as number and tag.
        string[] made = Enumerable.Range(3, 11).Select(call =>
        {
            int before = All<Item2>().Length;
            ItemManager2.instance.CreateItem(Vector3.zero);
            return All<Item2>().Length > before ? call + ":" + All<Item2>().Last().tag : null;
        }).Where(s => s != null).ToArray();
        // Items come on calls 4, 9 and 13 (coin, bomb, coin), and on no other call.
        Assert.Equal(new[] { "4:Coin", "9:BoomItem", "13:Coin" }, made);

        Enemy2 block = Game.enemies[0];
        block.SetLife(3);
        Touch(The<Player2_Ball>(), All<Item2>().Single(i => i.CompareTag("BoomItem")));
        Touch(GameObject.Find("BoomEffect(Clone)").transform, block);
        Do("frames 1");
        // One touch of the bomb's blast removes a block with 3 life.
        Assert.True(block == null);
    }

    [Fact]
    public void Block_pictures_map_life_to_sprites_directly_or_in_shares()
    {
        Open("playButton2");
        Enemy2 block = Game.enemies[0];
        Player2_Ball ball = The<Player2_Ball>();
        // Each case gives life, maxLife and the expected sprite. The hit leaves life minus one:
        // with maxLife 4, 2 left gives sprite 1 and 3 left gives sprite 2; with maxLife 8, 4 left
        // gives sprite 2 and 7 left gives sprite 3.
        var cases = new (int life, int maxLife, int sprite)[] { (3, 4, 1), (4, 4, 2), (5, 8, 2), (8, 8, 3) };
        foreach (var c in cases)
        {
            (block.life, block.maxLife) = (c.life, c.maxLife);
            Touch(ball, block);
            Assert.Equal((c.life - 1).ToString(), block.textLife.text);
            Assert.Same(block.sprites[c.sprite], block.spriteRenderer.sprite);
        }
    }

    class Near : System.Collections.Generic.IEqualityComparer<float>
    {
        /// <summary>
        /// Floats are taken as equal when within 0.0001, which absorbs rounding in the row heights.
        /// </summary>
        public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-4f;
        /// <summary>
        /// Every value hashes to 0, so only Equals decides and close values are never split apart
        /// by their hashes.
        /// </summary>
        public int GetHashCode(float f) => 0;
    }
}
