/*
 * Runs the gameplay scene's turn loop. Whenever Player sets startNextTurn, Update adds one to the
 * score, widens the block-count range, spawns a row of blocks at the top, and has IBAC spawn that
 * row's items. At startup it either starts the first turn or, if a saved score exists, shows a
 * prompt whose buttons restore the saved board or start fresh. SaveGame stores the board in
 * SaveGameController as cells of a 7-column grid. Lose ends a run, and the buttons change
 * Time.timeScale or load scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlayController : MonoBehaviour
{
    public const string storescene = "StoreScene";
    string MHS;

    public const string homescreen = "HomeScreen";
    public const string losepanel = "LosePanel";
    public const string gameplay = "GamePlay";
    /// <summary>
    /// Shared access point that Item, IBAC and other scripts use to read score_int and call back
    /// into this controller.
    /// </summary>
    public static GamePlayController instance;
    public GameObject prefabs_Enemy;
    public GameObject prefabs_Enemy_Triangle;

    public GameObject losePanel;
    public GameObject pausePanel;
    public GameObject tutorialPanel;
    public GameObject continueButton;
    public GameObject panel_Pausebtn;
    public GameObject panel_Loadgame;
    public Text cointext;
    public Text score;
    public Text scoretextpanel;
    public Text hstextpanel;

    public Transform enemies_group;
    /// <summary>
    /// Distinct columns from -3 to 3 chosen for the current row, one per block.
    /// </summary>
    public int[] pos;
    /// <summary>
    /// Counts the turns started, since Update adds one per turn; Item compares against it to detect
    /// a new turn.
    /// </summary>
    public int score_int;
    public int number;
    public bool Run;
    public bool IsLose;
    public bool isOneMoreLifeAlready;
    public bool isPauseLose;
    /// <summary>
    /// Random.Range bounds for the number of blocks per row; the upper bound is exclusive, so 1 and
    /// 3 give one or two blocks.
    /// </summary>
    public int MinRangeRandom = 1;
    public int MaxRangeRandom = 3;
    public int rangeRandomMax = 2;
    public int rangeRandomMin = 1;

    /// <summary>
    /// Keeps the first controller as instance; a later one leaves the field unchanged.
    /// </summary>
    void MakeInstance()
    {
        if (instance == null)
            instance = this;
    }

    void Awake()
    {
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;
        MakeInstance();
        // Time.timeScale is global and survives scene loads, so a scene entered from a paused or
        // doubled game starts at normal speed.
        Time.timeScale = 1;
        isPauseLose = false;
        losePanel.SetActive(false);
        pausePanel.SetActive(false);
        ReloadCoinText();
    }

    void Start()
    {
        PlayerPrefs.GetInt(MHS, 0);

        // The tutorial opens only when Tutorial_FirstTime exists and reports it has not been shown
        // yet.
        if ((Tutorial_FirstTime.instance != null) && (!Tutorial_FirstTime.instance.Already_Tutorial_FirstTime()))
        {
            Tutorial_FirstTime.instance.Show_Tutorial_FirstTime();
            tutorialPanel.SetActive(true);
        }

        LoadGame();
    }

    void LoadGame()
    {
        if (SaveGameController.instance != null)
        {
            // A nonzero saved score means an unfinished game was stored, so the player chooses
            // between continuing and starting over before any turn begins.
            if (SaveGameController.instance.GetValue_Score() != 0)
            {
                panel_Loadgame.SetActive(true);
            }
            else
            {
                // Setting this flag makes the next Update start the first turn, so score_int
                // becomes 1.
                Player.instance.startNextTurn = true;
            }
        }
        if (HighScoreController.instance != null)
        {
            hstextpanel.text = HighScoreController.instance.GetHSFromDevice().ToString();
        }
    }

    public void f_LoadGame_Continue()
    {
        LoadGame_Continue_Group();
        panel_Loadgame.SetActive(false);
    }

    public void f_LoadGame_NewGame()
    {
        if (Player.instance != null)
        {
            Player.instance.startNextTurn = true;
            panel_Loadgame.SetActive(false);
        }

    }

    /// <summary>
    /// Clearing startNextTurn first makes each request start exactly one turn, even though Update
    /// runs every frame.
    /// </summary>
    void Update()
    {
        if (Player.instance.startNextTurn == true)
        {
            Player.instance.startNextTurn = false;
            score_int += 1;
            score.text = score_int.ToString();
            IncreaseLevel();          
            startTurn();
            ShotArea.instance.firstClone = false;
            IBAC.instance.randomPos();
        }
    }

    /// <summary>
    /// rangeRandomMin and rangeRandomMax trail the score: at score 3 they become 2 and 3, and at
    /// score 4 they become 3 and 4.
    /// </summary>
    void IncreaseLevel()
    {
        if (score_int > rangeRandomMax)
        {
            rangeRandomMin = rangeRandomMax;
            rangeRandomMax = score_int;
        }
        // The checks run in ascending order, so the last threshold reached sets the range. At
        // score 30, for example, Range(3, 6) gives three to five blocks. The largest upper bound,
        // 7, keeps rows at six blocks or fewer, which leaves startTurn room among its seven
        // columns.
        if (score_int >= 5)
        {
            MinRangeRandom = 3;
            MaxRangeRandom = 4;
        }
        if (score_int >= 10)
        {
            MinRangeRandom = 3;
            MaxRangeRandom = 5;
        }
        if (score_int >= 25)
        {
            MinRangeRandom = 3;
            MaxRangeRandom = 6;
        }
        if (score_int >= 35)
        {
            MinRangeRandom = 3;
            MaxRangeRandom = 7;
        }

    }

    public void ReloadCoinText()
    {
        if (CoinController.instance != null)
        {
            cointext.text = CoinController.instance.GetCoinFromDevice().ToString();
        }
    }

    /// <summary>
    /// The IsLose guard makes a repeated call do nothing until AfterPressContinue clears it again.
    /// </summary>
    public void Lose()
    {

        PlayerPrefs.SetInt(MHS, score_int);

        if (IsLose.Equals(false))
        {
            Debug.Log("Lose()");
            IsLose = true;
            // Restores normal speed in case the doubled time scale was on when the run ended.
            Time.timeScale = 1;
            // Only blocks at local y 250 or below are removed; blocks higher up stay on the board.
            DeleteAll();

            isPauseLose = true;
            scoretextpanel.text = score_int.ToString();

            if (score_int > PlayerPrefs.GetInt(MHS, 0))
            {
                PlayerPrefs.SetInt(MHS, score_int);
                hstextpanel.text = score_int.ToString();
            }

            if (HighScoreController.instance != null)
            {
                // The device high score is raised only when this run beats it, and the panel then
                // always shows the stored value.
                if (score_int > HighScoreController.instance.GetHSFromDevice())
                {
                    HighScoreController.instance.SetHSToDevice(score_int);
                }
                hstextpanel.text = HighScoreController.instance.GetHSFromDevice().ToString();
            }

            if (LeaderBoardController.instance != null)
            {
                LeaderBoardController.instance.ReportScore(HighScoreController.instance.GetHSFromDevice());
            }

            losePanel.SetActive(true);

        }
    }

    /// <summary>
    /// Shows an interstitial through AdsController, when it exists, and then calls
    /// RequestInterstitial.
    /// </summary>
    void ShowFullAds()
    {
        Debug.Log("ShowFullAds()");
        if (AdsController.instance != null)
        {
            if (!panel_Loadgame.activeInHierarchy)
            {
                AdsController.instance.ShowInterstitial();
                AdsController.instance.RequestInterstitial();

            }
            else
            {
                AdsController.instance.ShowInterstitial();
                AdsController.instance.RequestInterstitial();
            }
        }
    }

    /// <summary>
    /// Finds every Enemy in the scene and destroys those whose RectTransform sits at local y 250 or
    /// lower.
    /// </summary>
    public void DeleteAll()
    {
        Enemy[] x = GameObject.FindObjectsOfType<Enemy>();

        foreach (Enemy t in x)
        {
            RectTransform RT;
            RT = t.GetComponent<RectTransform>();

            if (RT.localPosition.y <= 250)
            {
                Destroy(t.gameObject);
            }

        }
    }

    public void oneMoreLifeToAds()
    {
        if (UnityAds.instance != null)
        {
            UnityAds.instance.ShowRewardedVideo();
        }
    }

    /// <summary>
    /// Clears both lose flags so that play continues and a later Lose call can run again.
    /// </summary>
    public void AfterPressContinue()
    {
        Time.timeScale = 1;
        IsLose = false;
        isPauseLose = false;
        if (losePanel != null) { losePanel.SetActive(false); }
        if (continueButton != null) { continueButton.SetActive(false); }
    }

    /// <summary>
    /// Picks how many blocks this row gets and places each in a different column at the top of the
    /// board.
    /// </summary>
    public void startTurn()
    {
        // The upper bound is exclusive: with MinRangeRandom 3 and MaxRangeRandom 5 the row gets
        // three or four blocks.
        number = Random.Range(MinRangeRandom, MaxRangeRandom);
        pos = new int[number];

        for (int i = 0; i < pos.Length; i++)
        {
            pos[i] = Random.Range(-3, 4);
            if (i > 0)
            {
                // Scans the earlier entries, and on a match re-rolls pos[i] and restarts the scan.
                // The loop ends only after a full pass in which all i earlier columns differ. For
                // example, with pos {2, -1} and a new roll of 2, the first comparison re-rolls it,
                // and a roll of 0 then passes both checks.
                int a = 0, check = 0;
                do
                {
                    if (a >= i)
                    {
                        a = 0;
                        check = 0;
                    }
                    if (pos[i] == pos[a])
                    {
                        pos[i] = Random.Range(-3, 4);
                    }
                    else
                    {
                        check++;
                    }
                    a++;
                }
                while (check < i);
            }
        }
        for (int j = 0; j < pos.Length; j++)
        {
            SpawnEnemy(pos[j]);
        }
        Run = false;

    }

    public void SpawnEnemy(int posX)
    {
        GameObject clone;
        // Rolls 1 to 10: values 3 to 10 (80%) give a square block of Type 0, and 1 or 2 (20%) give
        // a triangle.
        int spawnRate = Random.Range(1, 11);

        if (spawnRate > 2)
        {
            clone = Instantiate(prefabs_Enemy);
            clone.transform.rotation = Quaternion.identity;
            clone.GetComponent<Enemy>().Type = 0;
        }
        else
        {
            clone = Instantiate(prefabs_Enemy_Triangle);
            clone.transform.rotation = Quaternion.identity;
            clone.GetComponent<Enemy>().Type = 1;

            // Rolls 1 to 4. A roll of 1 leaves the triangle unrotated as Type 1, and 2, 3 and 4
            // turn it 90, 180 or 270 degrees as Types 2, 3 and 4.
            switch (Random.Range(1, 5))
            {
                case 2:
                    clone.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
                    // The label is turned back by the same angle, so its number stays upright
                    // inside the rotated triangle.
                    clone.GetComponent<Enemy>().text.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                    clone.GetComponent<Enemy>().Type = 2;
                    break;
                case 3:
                    clone.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                    clone.GetComponent<Enemy>().text.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
                    clone.GetComponent<Enemy>().Type = 3;
                    break;
                case 4:
                    clone.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 270f));
                    clone.GetComponent<Enemy>().text.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -270f));
                    clone.GetComponent<Enemy>().Type = 4;
                    break;
                default:
                    break;
            }
        }

        clone.transform.SetParent(enemies_group);
        clone.transform.localScale = new Vector3(1, 1, 1);
        // Each column is 150 units wide, so column -3 lands at x -450; every new block starts at y
        // 600.
        clone.transform.localPosition = new Vector3(posX * 150, 600, 0);
        clone.tag = "Enemy";

    }

    public void toStoreScene()
    {
        SceneManager.LoadScene(storescene);
    }

    /// <summary>
    /// Saves before reloading the scene. After a loss SaveGame wipes the save, so the reloaded
    /// scene starts fresh; otherwise it offers to continue.
    /// </summary>
    public void restartButton()
    {
        Time.timeScale = 1;
        ShowFullAds();
        SaveGame();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
    /// <summary>
    /// Freezes the game with timeScale 0 until resumeButton sets it back to 1.
    /// </summary>
    public void pauseButton()
    {
        Time.timeScale = 0;
        isPauseLose = true;
        pausePanel.SetActive(true);
    }
    public void resumeButton()
    {
        isPauseLose = false;
        pausePanel.SetActive(false);
        Time.timeScale = 1;
    }
    public void homeButton()
    {
        Time.timeScale = 1;
        SaveGame();
        SceneManager.LoadScene(homescreen);

    }
    public void shareButton()
    {
    }
    public void rateButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.blockgame");
    }
    public void func_ShowTutorial()
    {
        tutorialPanel.SetActive(true);
    }
    public void func_BackFromTutorialToHome()
    {
        tutorialPanel.SetActive(false);
    }

    /// <summary>
    /// Runs the game at double speed until f_NormalTimeScale, a pause or a lose resets the scale.
    /// </summary>
    public void f_IncreaseTimeScale()
    {
        Time.timeScale = 2;
    }

    public void f_NormalTimeScale()
    {
        Time.timeScale = 1;
    }

    void SaveGame()
    {
        // While the continue-or-new-game prompt is open the board is not loaded yet, so the saved
        // game is kept as it is.
        if (panel_Loadgame.activeInHierarchy) return;
        // Only a running game is stored; a lost game erases the save, so the next launch starts
        // without a prompt.
        if (IsLose == false)
        {
            if (SaveGameController.instance != null)
            {
                SaveGameController.instance.SetValue_Score(score_int);
                SaveGameController.instance.SetValue_AmounOfBall(Player.instance.temp_numberclone);

                Enemy[] Boxs = GameObject.FindObjectsOfType<Enemy>();
                // ResetBox is called before any cell is written, so the loop's values are the last
                // ones set for this save.
                SaveGameController.instance.ResetBox();

                for (int i = 0; i < Boxs.Length; i++)
                {
                    // Turns a target position into a cell of a 7-column grid: column x/150+3 runs
                    // from 0 to 6 and row y/150+4. For example, vec_temp (150, -150) gives 1+3 +
                    // 3*7 = 25.
                    int Pos = (int)(Boxs[i].vec_temp.x / 150 + 3 + (Boxs[i].vec_temp.y / 150 + 4) * 7);
                    SaveGameController.instance.SetValue_Boxs(Pos, Boxs[i].life);
                    SaveGameController.instance.SetValue_Types(Pos, Boxs[i].Type);

                }

                Item[] Items = GameObject.FindObjectsOfType<Item>();

                for (int i = 0; i < Items.Length; i++)
                {
                    int Pos = (int)(Items[i].vec_temp.x / 150 + 3 + (Items[i].vec_temp.y / 150 + 4) * 7);
                    SaveGameController.instance.SetValue_Items(Pos, Items[i].Type);

                }
            }
        }
        else
        {
            if (SaveGameController.instance != null)
            {
                SaveGameController.instance.ResetEveryThing();
            }
        }
    }

    /// <summary>
    /// Restores score, ball count and level, then rebuilds every saved block with nonzero life,
    /// then has IBAC rebuild the items.
    /// </summary>
    public void LoadGame_Continue_Group()
    {

        score_int = SaveGameController.instance.GetValue_Score();
        score.text = score_int.ToString();
        Player.instance.temp_numberclone = SaveGameController.instance.GetValue_AmounOfBall();
        // Both ball counters take the saved amount, so the restored turn uses it too.
        Player.instance.numberClone = Player.instance.temp_numberclone;
        IncreaseLevel();
        for (int i = 0; i < SaveGameController.instance.AMOUNTOFBOX; i++)
        {

            if (SaveGameController.instance.GetValue_Boxs(i) != 0)
            {
                LoadGame_Continue_SpawnEnemies(i);
            }

        }
        IBAC.instance.LoadGame_Continue_Group();

    }

    /// <summary>
    /// Decodes a cell back into a column and row. Cell 25 gives y = 3-3 = 0 and x = 25-21-3 = 1, so
    /// the block goes to (150, 0), one row above the y of -150 it was saved from.
    /// </summary>
    public void LoadGame_Continue_SpawnEnemies(int _pos)
    {

        int y = (_pos / 7) - 3;
        int x = _pos - ((y + 3) * 7) - 3;
        GameObject clone;
        int TYPE = SaveGameController.instance.GetValue_Types(_pos);

        if (TYPE == 0)
        {
            clone = Instantiate(prefabs_Enemy);
            clone.transform.rotation = Quaternion.identity;
            clone.GetComponent<Enemy>().Type = 0;
        }
        else
        {
            clone = Instantiate(prefabs_Enemy_Triangle);
            clone.transform.rotation = Quaternion.identity;
            clone.GetComponent<Enemy>().Type = 1;

            // Type 1 and any value outside 2 to 4 restore an unrotated triangle of Type 1.
            switch (TYPE)
            {
                case 2:
                    clone.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
                    clone.GetComponent<Enemy>().text.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -90f));
                    clone.GetComponent<Enemy>().Type = 2;
                    break;
                case 3:
                    clone.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 180f));
                    clone.GetComponent<Enemy>().text.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -180f));
                    clone.GetComponent<Enemy>().Type = 3;
                    break;
                case 4:
                    clone.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 270f));
                    clone.GetComponent<Enemy>().text.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, -270f));
                    clone.GetComponent<Enemy>().Type = 4;
                    break;
                default:
                    break;
            }
        }

        clone.transform.SetParent(enemies_group);
        clone.transform.localScale = new Vector3(1, 1, 1);
        clone.transform.localPosition = new Vector3(x * 150, y * 150, 0);

        clone.tag = "Enemy";

        // Gives the restored block its saved life and flags it as resumed for Enemy.
        clone.GetComponent<Enemy>().isResume = true;
        clone.GetComponent<Enemy>().life = SaveGameController.instance.GetValue_Boxs(_pos);
    }

    private void OnApplicationQuit()
    {
        SaveGame();

    }

    /// <summary>
    /// Saves whenever the app is paused as well as on quit, so leaving the app to the background
    /// also keeps the board.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SaveGame();
        }

    }

}
