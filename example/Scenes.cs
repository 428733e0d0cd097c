// The scene builders: Unity's part of loading a scene, done in code, since no scene file exists.
// Each builder makes the objects, prefabs, tags, layers and wired fields its scripts use; art and
// sound are blank named placeholders. GamePlay's canvas is 1/32 and GamePlay1's 1/100 of a world
// unit, with cameras that make one canvas unit one screen pixel (1080 x 1920).
using System.Linq;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start registers every builder by scene name; each builder makes a scene's objects in code and
/// wires their fields, directly or through Set, before the scripts run.
/// </summary>
public static class Scenes
{
    /// <summary>A fresh start of the game: empty world, the builders registered, HomeScreen loaded.</summary>
    public static void Start(int seed, string prefsPath = null)
    {
        // The seed and prefs path reach Host.Reset before anything is registered or loaded; a null
        // prefsPath is passed on as it is.
        Host.Reset(prefsPath, seed);
        Host.RegisterScene("HomeScreen", HomeScreen);
        Host.RegisterScene("StoreScene", StoreScene);
        Host.RegisterScene("GamePlay", GamePlay);
        Host.RegisterScene("GamePlay1", GamePlay1);
        Host.RegisterScene("GamePlay2", GamePlay2);
        // Registering builds nothing; of the five scenes, only HomeScreen is loaded here.
        Host.Load("HomeScreen");
    }

    static void HomeScreen()
    {
        // The orthographic size is half the view's height in world units, so 30 gives a view 60
        // units tall.
        MainCamera(30);
        GameObject music = Make("BGSound");
        // The AudioSource is added first, so it is already on the object when BGSound is added.
        music.AddComponent<AudioSource>();
        music.AddComponent<BGSound>();
        // No other builder makes these controllers, so another scene's scripts find them only if
        // they survive from HomeScreen; SaveGameController keeps itself across loads with
        // DontDestroyOnLoad.
        Make("CoinController").AddComponent<CoinController>();
        Make("HighScoreController").AddComponent<HighScoreController>();
        Make("CharacterSave").AddComponent<CharacterSave>();
        Make("Tutorial_FirstTime").AddComponent<Tutorial_FirstTime>();
        Make("LeaderBoardController").AddComponent<LeaderBoardController>();
        Make("UnityAds").AddComponent<UnityAds>();
        Make("AdsController").AddComponent<AdsController>();
        Make("SaveGameController").AddComponent<SaveGameController>();
        Transform canvas = Canvas(1);
        Make("HomeScreenController", canvas).AddComponent<HomeScreenController>();
        CoinLabel(canvas);
        GameObject sound = UIButton("SoundButton", canvas, 400, 850);
        MuteVolume mute = sound.AddComponent<MuteVolume>();
        // MuteVolume gets the button's own Image and both sprites.
        mute.btn_volume = sound.GetComponent<Image>();
        mute.VolumeOn = new Sprite("VolumeOn");
        mute.VolumeOff = new Sprite("VolumeOff");
        FixBGWithCanvas background = Make("Background", canvas).AddComponent<FixBGWithCanvas>();
        // Both backgrounds are children of the FixBGWithCanvas object and are wired to its two
        // fields.
        background.BG916 = Make("BG916", background.transform);
        background.BG34 = Make("BG34", background.transform);
    }

    static void StoreScene()
    {
        MainCamera(30);
        Transform canvas = Canvas(1);
        StoreController store = Make("StoreController", canvas).AddComponent<StoreController>();
        store.unlock = new Sprite("Locked");
        // Character1 to Character14, with Character1 at index 0.
        store.cr = Sprites("Character", 14);
        for (int i = 1; i <= 14; i++)
        {
            // Four columns at x -300, -100, 100 and 300, rows 250 apart from y 600: CR6 has (5 %
            // 4, 5 / 4) = (1, 1), so x -100 and y 350; CR14 lands at -100, -150.
            GameObject slot = UIButton("CR" + i, canvas, -300 + (i - 1) % 4 * 200, 600 - (i - 1) / 4 * 250);
            slot.GetComponent<Image>().sprite = store.unlock;
            // Each slot's Button goes into the store's field CR1 to CR14 by name, and the slot
            // starts out showing the Locked sprite.
            Set(store, "CR" + i, slot.GetComponent<Button>());
        }
        store.cover = Make("Cover", canvas);
        CoinLabel(canvas);
    }

    static void GamePlay()
    {
        MainCamera(30);
        // With the camera's 60 units and a scale of 1/32, the view is 60 × 32 = 1920 canvas units
        // tall.
        Transform canvas = Canvas(1 / 32f);
        GamePlayController controller = Make("GamePlayController", canvas).AddComponent<GamePlayController>();
        controller.enemies_group = Make("EnemiesGroup", canvas).transform;
        // One explosion prefab is shared by both block prefabs.
        GameObject explosion = Host.Prefab(Make("Explosion"));
        controller.prefabs_Enemy = Block<Enemy>("Enemy", explosion);
        controller.prefabs_Enemy_Triangle = Block<Enemy>("Enemy_Triangle", explosion);
        Panels(controller, canvas);
        IBAC items = Make("IBAC", canvas).AddComponent<IBAC>();
        items.item_group = Make("ItemGroup", canvas).transform;
        // Laser speeds become 2000 / 32 = 62.5 and 2500 / 32 = 78.125.
        Items<Item>(items, 1 / 32f);
        Player player = Make("Player", canvas, 0, -800).AddComponent<Player>();
        player.prefabCloneBall = Host.Prefab(Ball());
        player.cloneBallGroup = Make("BallGroup", canvas).transform;
        // TrajectoryLine aims from its own position, and Make leaves it at local zero under
        // Player, so the aim starts where Player fires its balls from.
        TrajectoryLine line = Make("TrajectoryLine", player.transform).AddComponent<TrajectoryLine>();
        line.dot_parent = Make("DotGroup", canvas).transform;
        // TrajectoryLine calls GetComponent<Dot> on each copy, so the prefab must carry Dot.
        line.dot_prefab = Dot<Dot>();
        // A 1100-wide trigger strip near the bottom; ShotArea reacts only to "Clone", the tag Ball
        // gives.
        Solid("ShotArea", canvas, 0, -850, 1100, 40, true).AddComponent<ShotArea>();
        // DeadLine and DestroyItem share place and size and differ only by tag.
        Solid("DeadLine", canvas, 0, -750, 1100, 40, true, "DeadLine");
        Solid("DestroyItem", canvas, 0, -750, 1100, 40, true, "DestroyItem");
        Skill skill = Make("Skill", canvas).AddComponent<Skill>();
        skill.btn_Skill01 = UIButton("SkillButton", canvas, -400, -900);
        // A 20 × 300 box moving at 3000 / 32 = 93.75.
        skill.prefabs_Laser = Laser<LaserBeam_Skill>("Laser_Skill", 20, 300, 3000 / 32f, "CloneSkill01");
    }

    static void GamePlay1()
    {
        // 9.6 gives a view 19.2 units tall, which at scale 0.01 is 1920 canvas units.
        MainCamera(9.6f);
        Transform canvas = Canvas(0.01f);
        GamePlayController1 controller = Make("GamePlayController1", canvas).AddComponent<GamePlayController1>();
        controller.timeSpawnEnemies = 10;
        controller.enemies_group = Make("EnemiesGroup", canvas).transform;
        GameObject explosion = Host.Prefab(Make("Explosion"));
        controller.prefabs_Enemy = Block<Enemy1>("Enemy", explosion);
        controller.prefabs_Enemy_Triangle = Block<Enemy1>("Enemy_Triangle", explosion);
        controller.prefabs_Enemy_Hexagon = Block<Enemy1>("Enemy_Hexagon", explosion);
        controller.prefabs_Enemy_Hexagon1 = Block<Enemy1>("Enemy_Hexagon1", explosion);
        controller.prefabs_Enemy_Circle = Block<Enemy1>("Enemy_Circle", explosion);
        Panels(controller, canvas);
        IBAC1 items = Make("IBAC1", canvas).AddComponent<IBAC1>();
        items.item_group = Make("ItemGroup", canvas).transform;
        Items<Item1>(items, 0.01f);
        // Only GamePlay1 adds the freeze pickup, with no effect.
        items.freezeTimeItem = Pickup<Item1>("FreezeTimeItem", null);
        Player1 player = Make("Player1", canvas, 0, -800).AddComponent<Player1>();
        GameObject ball = Ball();
        // CloneBall1 goes on before the ball becomes a prefab, so every clone carries it;
        // GamePlay's ball has none.
        ball.AddComponent<CloneBall1>();
        player.prefabCloneBall = Host.Prefab(ball);
        player.cloneBallGroup = Make("BallGroup", canvas).transform;
        player.numberCloneText = Label("NumberClone", canvas, 0, -880);
        TrajectoryLine1 line = Make("TrajectoryLine1", player.transform).AddComponent<TrajectoryLine1>();
        line.dot_parent = Make("DotGroup", canvas).transform;
        line.dot_prefab = Dot<Dot1>();
        // Unlike GamePlay's full-width strip, ShotArea1 is a 200 × 100 trigger at Player1's spot,
        // and a solid Ground lies below it.
        Solid("ShotArea1", canvas, 0, -800, 200, 100, true).AddComponent<ShotArea1>();
        Solid("Ground", canvas, 0, -850, 1100, 40, false, "Ground");
        Solid("DeadLine", canvas, 0, -750, 1100, 40, true, "DeadLine");
        Skill1 skill = Make("Skill1", canvas).AddComponent<Skill1>();
        skill.btn_Skill01 = UIButton("SkillButton", canvas, -400, -900);
        skill.SkillPanel = Panel("SkillPanel", canvas, false);
        // 3000 / 100 = 30 at this canvas scale.
        skill.prefabs_Laser = Laser<LaserBeam_Skill1>("Laser_Skill", 20, 300, 3000 / 100f, "CloneSkill01");
    }

    static void GamePlay2()
    {
        // The canvas keeps scale 1 and most objects here have no parent, so their positions and
        // sizes are world units.
        MainCamera(8);
        Transform canvas = Canvas(1);
        GamePlayController2 controller = Make("GamePlayController2").AddComponent<GamePlayController2>();
        controller.panelLose = Panel("PanelLose", canvas, false);
        // The lose panel's button and labels are children made while the panel is inactive.
        controller.buttonContinueAds = UIButton("ButtonContinueAds", controller.panelLose.transform);
        controller.textScoreInLosePanel = Label("ScoreText", controller.panelLose.transform);
        controller.textHighScoreInLosePanel = Label("HSText", controller.panelLose.transform);
        controller.panelPause = Panel("PanelPause", canvas, false);
        controller.panelTutorial = Panel("PanelTutorial", canvas, false);
        controller.textScoreInGamePlay = Label("Score", canvas, 0, 900);
        controller.textCoin = Label("CoinText", canvas, 400, 900);
        GameObject effect = Host.Prefab(Make("Effect"));
        controller.prefabEnemiesRect = Block2("EnemyRect", effect);
        controller.prefabEnemiesCircle = Block2("EnemyCircle", effect);
        controller.prefabEnemiesHexagon = Block2("EnemyHexagon", effect);
        controller.prefabEnemiesHexagon1 = Block2("EnemyHexagon1", effect);
        controller.prefabEnemiesTriangle = Block2("EnemyTriangle", effect);
        controller.prefabEnemiesSpawnGroup = Make("EnemiesGroup").transform;
        controller.positionSpawnEnemiesParent = Make("SpawnPoints").transform;
        // x = 1.1 × (i − 3): i = 0 gives -3.3 and i = 6 gives 3.3, all at y -6.
        for (int i = 0; i < 7; i++) Make("SpawnPoint" + i, controller.positionSpawnEnemiesParent, 1.1f * (i - 3), -6);
        ItemManager2 items = Make("ItemManager2").AddComponent<ItemManager2>();
        items.groupItem = Make("ItemsGroup").transform;
        // Coin comes first, then BoomItem, whose effect is a trigger circle of radius 1.5 tagged
        // CloneBoom.
        items.prefabs = new[] { Item2("Coin", effect), Item2("BoomItem", Host.Prefab(Solid("BoomEffect", null, 0, 0, 1.5f, 0, true, "CloneBoom"))) };
        Player2 player = Make("Player2", null, 0, 6.5f).AddComponent<Player2>();
        player.dotParent = Make("Dots").transform;
        // Ten dots, each with its renderer off.
        for (int i = 0; i < 10; i++) Make("Dot" + i, player.dotParent).AddComponent<SpriteRenderer>().enabled = false;
        // A solid circle of radius 0.25 tagged Player; its Rigidbody2D's gravityScale is left as
        // it is, unlike Ball's 0.
        GameObject ball = Solid("Ball", player.transform, 0, 0, 0.25f, 0, false, "Player");
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<SpriteRenderer>();
        ball.AddComponent<TestMeshLayer>();
        ball.AddComponent<Player2_Ball>().soundBounce = new AudioClip("Bounce");
        // Shot and DeadLine are both 10 × 0.5 triggers, at y -8.5 and 5.
        Solid("Shot", null, 0, -8.5f, 10, 0.5f, true, "Shot");
        Solid("DeadLine", null, 0, 5, 10, 0.5f, true, "DeadLine");
    }

    // The panels and labels that GamePlayController and GamePlayController1 both use, wired by name.
    static void Panels(Component controller, Transform canvas)
    {
        // The fields are set by name, so both controllers need every name below as a public field,
        // or Set throws.
        GameObject lose = Panel("LosePanel", canvas, true);
        // LosePanel, PausePanel and Panel_Pausebtn start active; TutorialPanel and Panel_LoadGame
        // start inactive.
        Set(controller, "losePanel", lose);
        Set(controller, "scoretextpanel", Label("ScoreText", lose.transform));
        Set(controller, "hstextpanel", Label("HSText", lose.transform));
        Set(controller, "continueButton", UIButton("ContinueButton", lose.transform));
        Set(controller, "pausePanel", Panel("PausePanel", canvas, true));
        Set(controller, "tutorialPanel", Panel("TutorialPanel", canvas, false));
        Set(controller, "panel_Pausebtn", Panel("Panel_Pausebtn", canvas, true));
        Set(controller, "panel_Loadgame", Panel("Panel_LoadGame", canvas, false));
        Set(controller, "score", Label("Score", canvas, 0, 900));
        // The coin label sits at (400, 900), not at its default of (0, 850).
        Set(controller, "cointext", CoinLabel(canvas, 400, 900));
    }

    // The item prefabs that IBAC and IBAC1 both use, with their effects; laser speeds are 2000 and
    // 2500 canvas units a second.
    static void Items<T>(Component spawner, float scale) where T : Component
    {
        // The shared boom effect is a trigger circle of radius 200 tagged CloneBoom.
        GameObject boom = Host.Prefab(Solid("BoomEffect", null, 0, 0, 200, 0, true, "CloneBoom"));
        Set(spawner, "ball", Pickup<T>("IncreaseBall", null));
        Set(spawner, "coin", Pickup<T>("Coin", null));
        Set(spawner, "boomItem", Pickup<T>("BoomItem", boom));
        Set(spawner, "bounceItem", Pickup<T>("BounceItem", null));
        // The horizontal laser is 300 × 20 and the vertical 20 × 300; both are tagged CloneLaser.
        Set(spawner, "laserItem_Horizontal", Pickup<T>("LaserItem_Horizontal", Laser<LaserBeam_Horizontal>("Laser_Horizontal", 300, 20, 2000 * scale, "CloneLaser")));
        Set(spawner, "laserItem_Vertical", Pickup<T>("LaserItem_Vertical", Laser<LaserBeam_Vertical>("Laser_Vertical", 20, 300, 2500 * scale, "CloneLaser")));
    }

    // A block on layer 9 (Enemy or Enemy1) with its picture and its label child.
    static GameObject Block<T>(string name, GameObject explosion) where T : Component
    {
        // A solid 140 × 140 box tagged Enemy.
        GameObject go = Solid(name, null, 0, 0, 140, 140, false, "Enemy");
        go.layer = 9;
        T block = go.AddComponent<T>();
        Set(block, "image", go.AddComponent<Image>());
        Set(block, "text", Label("Text", go.transform));
        Set(block, "explosion", explosion);
        Set(block, "minuslife", new AudioClip("MinusLife"));
        // Sets sprite1 to sprite7, so every block type used here needs those seven public fields.
        for (int i = 1; i <= 7; i++) Set(block, "sprite" + i, new Sprite(name + i));
        // Enemy1 also gets an array of eight sprites, name1 to name8.
        if (block is Enemy1 shape) shape.sprites = Sprites(name, 8);
        return Host.Prefab(go);
    }

    static GameObject Block2(string name, GameObject effect)
    {
        // A solid 1 × 1 box, left Untagged.
        GameObject go = Solid(name, null, 0, 0, 1, 1, false);
        Enemy2 block = go.AddComponent<Enemy2>();
        block.spriteRenderer = go.AddComponent<SpriteRenderer>();
        // The life count is a TextMeshPro on the Life child, which Show prints as text.
        block.textLife = Make("Life", go.transform).AddComponent<TextMeshPro>();
        block.sprites = Sprites(name, 4);
        block.PrefabEffect = effect;
        return Host.Prefab(go);
    }

    // A pickup (Item or Item1) tagged with its kind.
    static GameObject Pickup<T>(string tag, GameObject effect) where T : Component
    {
        // The tag doubles as the name and the sound's name; a trigger circle of radius 50.
        GameObject go = Solid(tag, null, 0, 0, 50, 0, true, tag);
        go.AddComponent<Image>();
        T item = go.AddComponent<T>();
        Set(item, "_Sound_Effect", new AudioClip(tag));
        // A null effect is written as null.
        Set(item, "_PS_Effect", effect);
        return Host.Prefab(go);
    }

    static GameObject Item2(string tag, GameObject effect)
    {
        // A trigger circle of radius 0.3 tagged with its kind.
        GameObject go = Solid(tag, null, 0, 0, 0.3f, 0, true, tag);
        go.AddComponent<SpriteRenderer>();
        Item2 item = go.AddComponent<Item2>();
        item.prefabPS = effect;
        item.soundItem = new AudioClip(tag);
        return Host.Prefab(go);
    }

    static GameObject Laser<T>(string name, float width, float height, float speed, string tag) where T : Component
    {
        GameObject go = Solid(name, null, 0, 0, width, height, true, tag);
        // T needs a public float field named speed.
        Set(go.AddComponent<T>(), "speed", speed);
        return Host.Prefab(go);
    }

    // A ball tagged Clone on layer 8 that flies straight.
    static GameObject Ball()
    {
        // A solid circle of radius 15 with the Clone tag that ShotArea checks.
        GameObject go = Solid("Ball", null, 0, 0, 15, 0, false, "Clone");
        go.layer = 8;
        // A gravityScale of 0 keeps a ball on the straight line it was fired along.
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        go.AddComponent<Image>();
        return go;
    }

    // An aim dot (Dot or Dot1) with its image child.
    static GameObject Dot<T>() where T : Component
    {
        // A trigger circle of radius 12, left Untagged.
        GameObject go = Solid("Dot", null, 0, 0, 12, 0, true);
        go.AddComponent<T>();
        Make("Image", go.transform).AddComponent<Image>();
        return Host.Prefab(go);
    }

    static void MainCamera(float size)
    {
        GameObject camera = Make("Main Camera", null, 0, 0);
        // Camera.main finds the camera by this tag, and TrajectoryLine reads it in Awake.
        camera.tag = "MainCamera";
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = size;
    }

    static Transform Canvas(float scale)
    {
        GameObject canvas = Make("Canvas");
        // The canvas is tagged "Canvas".
        canvas.tag = "Canvas";
        // The canvas plane lies 100 in front of the camera, at z 90, where Dot and Player1 put their objects.
        canvas.transform.localPosition = new Vector3(0, 0, 90);
        // One factor scales all three axes.
        canvas.transform.localScale = new Vector3(scale, scale, scale);
        return canvas.transform;
    }

    // A coin label that follows the balance through CointText.
    static Text CoinLabel(Transform canvas, float x = 0, float y = 850)
    {
        Text label = Label("CoinText", canvas, x, y);
        label.gameObject.AddComponent<CointText>();
        return label;
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name, typeof(RectTransform));
        // false keeps the local values, and a null parent leaves a root; z is set to 0, so
        // children lie in their parent's plane.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    // An object with a box collider of width x height or, with height 0, a circle of radius width.
    static GameObject Solid(string name, Transform parent, float x, float y, float width, float height, bool trigger, string tag = "Untagged")
    {
        GameObject go = Make(name, parent, x, y);
        go.tag = tag;
        // Height 0 picks a circle of radius width: Solid(…, 15, 0, …) gives radius 15.
        Collider2D collider = height == 0 ? go.AddComponent<CircleCollider2D>() : go.AddComponent<BoxCollider2D>();
        if (collider is CircleCollider2D circle) circle.radius = width;
        if (collider is BoxCollider2D box) box.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return go;
    }

    static GameObject Panel(string name, Transform parent, bool active)
    {
        GameObject panel = Make(name, parent);
        // Inactive panels are turned off before the scripts see them.
        panel.SetActive(active);
        return panel;
    }

    static GameObject UIButton(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject button = Make(name, parent, x, y);
        button.AddComponent<Image>();
        button.AddComponent<Button>();
        return button;
    }

    static Text Label(string name, Transform parent, float x = 0, float y = 0) => Make(name, parent, x, y).AddComponent<Text>();

    /// <summary>
    /// Sprites("Enemy", 8) gives Enemy1 to Enemy8.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(1, count).Select(i => new Sprite(name + i)).ToArray();

    // Sets a script's public field by name, as the editor's inspector does.
    static void Set(object script, string field, object value) => script.GetType().GetField(field).SetValue(script, value);
}
