/*
 * Runs a round: it spawns rows of enemies on a seven-column grid on a timer and asks IBAC1 to
 * place pickups in the same rows. It raises difficulty as the score grows and handles losing,
 * pausing, continuing and scene changes. Cells map to local x = column * 150 and y = 600 + row *
 * 150 under enemies_group. Enemy1 calls IncreaseScore and Lose back through the static instance,
 * and the difficulty fields are copied into each new enemy. Pausing and losing both set
 * Time.timeScale to 0, which halts every movement driven by deltaTime.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GamePlayController1 : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged.
    /// </summary>
    public static GamePlayController1 instance;

    #region Resource
    public GameObject prefabs_Enemy;
    public GameObject prefabs_Enemy_Triangle, prefabs_Enemy_Hexagon, prefabs_Enemy_Hexagon1, prefabs_Enemy_Circle;
    #endregion

    public GameObject losePanel;
    public GameObject pausePanel;
    public GameObject tutorialPanel;
    public GameObject continueButton;
    public GameObject panel_Pausebtn;
    public GameObject panel_Loadgame;

    public Text cointext;
    public Text score; public int score_int;
    public Text scoretextpanel;
    public Text hstextpanel;

    public Transform enemies_group;

    /// <summary>
    /// pos holds the columns chosen for the current row; TempPos also holds the two boss columns so
    /// regular enemies can avoid them.
    /// </summary>
    public int[] pos;
    public int[] TempPos;
    public int number;
    public bool Run;
    public bool IsLose;
    public bool isOneMoreLifeAlready;
    public bool isPauseLose;

    /// <summary>
    /// Bounds for how many enemies a row gets. Unity's integer Random.Range excludes the max, so 2
    /// and 3 give exactly two.
    /// </summary>
    public int MaxRangeRandom=3;
    public int MinRangeRandom = 2;

    /// <summary>
    /// Copied into every spawned Enemy1 as its life range; IncreaseLevel raises it with the score.
    /// </summary>
    public int rangeRandomMax = 2;
    public int rangeRandomMin = 1;
    /// <summary>
    /// Countdown to the next wave. Its first value comes from the inspector; later waves wait
    /// timeSpawnEnemiesTemp seconds.
    /// </summary>
    public float timeSpawnEnemies;
    private float timeSpawnEnemiesTemp = 10;

    IBAC1 iBAC;

    /// <summary>
    /// countBoss counts waves toward every tenth one, which brings a boss. bossPos is that boss's
    /// left column, read by randomPos type 2.
    /// </summary>
    private int countBoss;
    private int bossPos;

    #region Function Unity

    private void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void Awake()
    {
        Input.multiTouchEnabled = false;
        Application.targetFrameRate = 60;
        MakeInstance();
        // Time.timeScale persists across scene loads, so a scene left paused or lost would
        // otherwise start at 0.
        Time.timeScale = 1;
        isPauseLose = false;
        losePanel.SetActive(false);
        pausePanel.SetActive(false);
        ReloadCoinText();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The tutorial panel opens only when the tutorial controller exists and reports the
        // tutorial has not been shown yet.
        if(Tutorial_FirstTime.instance != null)
        {
            if(!Tutorial_FirstTime.instance.Already_Tutorial_FirstTime())
            {
                Tutorial_FirstTime.instance.Show_Tutorial_FirstTime();
                tutorialPanel.SetActive(true);
            }
        }

        iBAC = IBAC1.instance;

        // Must follow the iBAC assignment, because the first wave also places pickups through it.
        FirstSpawnAttackWave();
    }

    // Update is called once per frame
    void Update()
    {
        SpawnEnemies();
    }

    #endregion

    #region SpawnEnemies
    private void SpawnEnemies()
    {
        // The wave timer stands still while the freeze effect is active, so freezing also delays
        // the next wave.
        if (!iBAC.isFreeze)
        {
            timeSpawnEnemies -= Time.deltaTime;
            if (timeSpawnEnemies < 0)
            {
                timeSpawnEnemies = timeSpawnEnemiesTemp;
                SpawnNewAttackWave();
            }
        }
    }

    private void FirstSpawnAttackWave()
    {
        // Type 0 fills every column, so the opening rows -1 and 0 (y 450 and 600) are full walls
        // of seven enemies.
        randomPos(0, -1);
        randomPos(0, 0);

        iBAC.randomPos(-1);
        iBAC.randomPos(0);
    }

    private void SpawnNewAttackWave()
    {
        // Each timed wave adds rows 1 and 2 (y 750 and 900), with a pickup set for each row.
        startTurn(1);

        iBAC.randomPos(1);
        iBAC.randomPos(2);
    }

    public void IncreaseScore()
    {
        score_int++;
        score.text = score_int.ToString();
        IncreaseLevel();
    }

    public void IncreaseLevel()
    {
        // rangeRandomMax follows the score once the score passes it, and rangeRandomMin takes the
        // previous max. With max 2, a score of 3 gives min 2 and max 3, and a score of 4 gives min
        // 3 and max 4.
        if (score_int > rangeRandomMax)
        {
            rangeRandomMin = rangeRandomMax;
            rangeRandomMax = score_int;
        }

        // With the exclusive upper bound, rows get three enemies from score 5 and three or four
        // from score 100. The later check overrides the earlier one.
        if (score_int >= 5)
        {
            MinRangeRandom = 3;
            MaxRangeRandom = 4;
        }

        if (score_int >= 100)
        {
            MinRangeRandom = 3;
            MaxRangeRandom = 5;
        }
    }
    #endregion

    #region OnClickBuuton
    public void ReloadCoinText()
    {
        if (CoinController.instance != null)
        {
            cointext.text = CoinController.instance.GetCoinFromDevice().ToString();
        }
    }

    public void Lose()
    {
        // IsLose makes later calls, such as another block reaching the dead line, skip the ad,
        // score save and panel.
        if (!IsLose)
        {
            IsLose = true;

            ShowFullAds();

            // Freezing time stops enemy movement and the spawn timer while the lose panel is up.
            Time.timeScale = 0f;
            // Removes enemies at local y 250 or lower, so only blocks still high up remain if the
            // player continues.
            DeleteAll();
            isPauseLose = true;

            scoretextpanel.text = score_int.ToString();

            // The saved high score is replaced only when beaten, then read back for the panel and
            // the leaderboard.
            if (HighScoreController.instance != null && score_int > HighScoreController.instance.GetHS1FromDevice())
            {
                HighScoreController.instance.SetHS1ToDevice(score_int);
            }

            if (HighScoreController.instance != null)
            {
                hstextpanel.text = HighScoreController.instance.GetHS1FromDevice().ToString();
            }

            if (LeaderBoardController.instance != null)
            {
                LeaderBoardController.instance.ReportScore1(HighScoreController.instance.GetHS1FromDevice());
            }

            losePanel.SetActive(true);
        }
    }

    void ShowFullAds()
    {
        if(AdsController.instance != null)
        {
            AdsController.instance.ShowInterstitial();
            AdsController.instance.RequestInterstitial();
        }
    }

    public void DeleteAll()
    {
        // FindObjectsOfType returns only active Enemy1 objects. Each is expected to carry a
        // RectTransform, whose local y decides removal.
        foreach (var enemy in FindObjectsOfType<Enemy1>())
        {
            RectTransform rect = enemy.GetComponent<RectTransform>();
            if (rect.localPosition.y <= 250f)
            {
                Destroy(enemy.gameObject);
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

    public void AfterPressContinue()
    {
        // Undoes the lose state set by Lose so the round can go on. Clearing IsLose lets a later
        // loss run Lose fully again; enemies removed by DeleteAll are not restored.
        Time.timeScale = 1;
        IsLose = false;

        isPauseLose = false;

        if(losePanel != null)
        {
            losePanel.SetActive(false);
        }

        if (continueButton != null)
        {
            continueButton.SetActive(false);
        }
    }
    #endregion

    #region Create enemy

    private void startTurn(int y)
    {
        // Every tenth wave spawns a boss first, so the type 2 rows can read the fresh bossPos;
        // other waves use type 1 rows.
        countBoss++;
        if (countBoss == 10)
        {
            countBoss = 0;
            // Random.Range(-3, 3) gives columns -3 to 2, so the boss's second column, bossPos + 1,
            // is at most 3 and stays on the grid.
            bossPos = UnityEngine.Random.Range(-3, 3);
            SpawnEnemy_Boss(bossPos);
            randomPos(2, y);
            randomPos(2, y + 1);
        }
        else
        {
            randomPos(1, y);
            randomPos(1, y + 1);
        }

        Run = false;
    }

    /// <summary>
    /// Type 1 picks a number of distinct random columns, and type 2 does the same while avoiding
    /// the two boss columns. Any other type fills all seven columns, -3 to 3. The chosen columns
    /// are then spawned in row y.
    /// </summary>
    private void randomPos(int Type, int y)
    {
        switch (Type)
        {
            case 2:
                {
                    // Two fewer than a normal row: none at the start, one from score 5, one or two
                    // from score 100.
                    number = UnityEngine.Random.Range(MinRangeRandom-2, MaxRangeRandom-2);
                    pos = new int[number];

                    TempPos = new int[number + 2];
                    // Seeding TempPos with the boss columns makes the duplicate check below treat
                    // them as taken.
                    TempPos[0] = bossPos;
                    TempPos[1] = bossPos+1;
                    for (int i = 0; i < pos.Length; i++)
                    {
                        pos[i] = UnityEngine.Random.Range(-3, 4);

                        int index = i + 2;
                        TempPos[index] = pos[i];

                        if (index > 0)
                        {
                            int start = 0;
                            int count = 0;
                            // Scans earlier entries in a cycle and redraws the new value whenever
                            // it matches one. count reaches index only after a full pass with no
                            // match, because wrapping resets it. The loop ends because at most
                            // three of the seven columns are ever taken here.
                            do
                            {
                                if (start >= index)
                                {
                                    start = 0;
                                    count = 0;
                                }

                                if (TempPos[index] == TempPos[start])
                                {
                                    TempPos[index] = UnityEngine.Random.Range(-3, 4);
                                    pos[i] = TempPos[index];
                                }
                                else
                                {
                                    count++;
                                }
                                start++;
                            } while (count < index);
                        }
                    }
                    break;
                }
            case 1:
                {
                    // Two enemies at first, three from score 5, three or four from score 100.
                    number = UnityEngine.Random.Range(MinRangeRandom, MaxRangeRandom);
                    pos = new int[number];
                    for (int i = 0; i < pos.Length; i++)
                    {
                        pos[i] = UnityEngine.Random.Range(-3, 4);

                        // Same redraw loop as type 2, checked against the entries already picked
                        // for this row.
                        if (i > 0)
                        {
                            int start = 0;
                            int count = 0;
                            do
                            {
                                if (start >= i)
                                {
                                    start = 0;
                                    count = 0;
                                }

                                if (pos[i] == pos[start])
                                {
                                    pos[i] = UnityEngine.Random.Range(-3, 4);
                                }
                                else
                                {
                                    count++;
                                }
                                start++;
                            } while (count < i);
                        }
                    }
                    break;
                }
            default:
                {
                    pos = new int[7];
                    for (int i = 0; i < pos.Length; i++)
                    {
                        pos[i] = i - 3;
                    }
                    break;
                }
        }

        for (int i = 0; i < pos.Length; i++)
        {
            SpawnEnemy(pos[i], y);
        }

        //X: -3 -2 -1 0 1 2 3
    }

    private void SpawnEnemy(int posX, int posY)
    {
        GameObject enemy;

        //spawn object enemy
        int ranObj = UnityEngine.Random.Range(0, 11);
        // ranObj is 0 to 10: 0 is a triangle, 1 and 2 are hexagons, 3 is a circle, and 4 to 10
        // (seven of eleven) is the plain prefab.
        switch (ranObj)
        {
            //prefabs_Enemy_Triangle
            case 0:
                enemy = Instantiate(prefabs_Enemy_Triangle);
                enemy.transform.rotation = Quaternion.identity;

                //spawn rotation Triangle
                int ranRot = UnityEngine.Random.Range(1, 5);
                // ranRot 1 to 4 gives 0, 90, 180 or 270 degrees. The text is turned the opposite
                // way so the life number stays upright.
                switch (ranRot)
                {
                    case 2:
                        enemy.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                        enemy.GetComponent<Enemy1>().text.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                        break;
                    case 3:
                        enemy.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                        enemy.GetComponent<Enemy1>().text.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));
                        break;
                    case 4:
                        enemy.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                        enemy.GetComponent<Enemy1>().text.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -270));
                        break;
                    default:
                        break;
                }

                break;
            //prefabs_Enemy_Hexagon
            case 1:
                enemy = Instantiate(prefabs_Enemy_Hexagon);
                enemy.transform.rotation = Quaternion.identity;
                break;
            //prefabs_Enemy_Hexagon1
            case 2:
                enemy = Instantiate(prefabs_Enemy_Hexagon1);
                enemy.transform.rotation = Quaternion.identity;
                break;
            //prefabs_Enemy_Circle
            case 3:
                enemy = Instantiate(prefabs_Enemy_Circle);
                enemy.transform.rotation = Quaternion.identity;
                break;
            default:
                enemy = Instantiate(prefabs_Enemy);
                enemy.transform.rotation = Quaternion.identity;
                break;
        }

        // Written before Enemy1.Start runs, so the new enemy rolls its life from the current
        // difficulty.
        enemy.GetComponent<Enemy1>().rangeRandomMax = rangeRandomMax;
        enemy.GetComponent<Enemy1>().rangeRandomMin = (int)rangeRandomMax /2;

        enemy.transform.SetParent(enemies_group);
        enemy.transform.localScale = new Vector3(1, 1, 1);

        // Grid cell to local position: column 2 in row 1 becomes (300, 750).
        enemy.transform.localPosition = new Vector3(posX * 150, 600 + posY * 150, 0);
        enemy.tag = "Enemy";
    }

    private void SpawnEnemy_Boss(int posX)
    {
        GameObject enemy;

        //spawn object enemy
        int ranObj = UnityEngine.Random.Range(1, 11);
        // ranObj is 1 to 10: 1 is a hexagon, 2 is a circle, and 3 to 10 is the plain prefab.
        switch (ranObj)
        {
            //prefabs_Enemy_Triangle
            case 0:
                enemy = Instantiate(prefabs_Enemy_Triangle);
                enemy.transform.rotation = Quaternion.identity;

                //spawn rotation Triangle
                int ranRot = UnityEngine.Random.Range(1, 5);
                switch (ranRot)
                {
                    case 2:
                        enemy.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
                        enemy.GetComponent<Enemy1>().text.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -90));
                        break;
                    case 3:
                        enemy.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 180));
                        enemy.GetComponent<Enemy1>().text.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -180));
                        break;
                    case 4:
                        enemy.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 270));
                        enemy.GetComponent<Enemy1>().text.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -270));
                        break;
                    default:
                        break;
                }

                break;
            //prefabs_Enemy_Hexagon
            case 1:
                enemy = Instantiate(prefabs_Enemy_Hexagon);
                enemy.transform.rotation = Quaternion.identity;
                break;
            //prefabs_Enemy_Circle
            case 2:
                enemy = Instantiate(prefabs_Enemy_Circle);
                enemy.transform.rotation = Quaternion.identity;
                break;
            default:
                enemy = Instantiate(prefabs_Enemy);
                enemy.transform.rotation = Quaternion.identity;
                break;
        }

        // A boss rolls from double the difficulty; with rangeRandomMax 10 it gets max 20 and min
        // 15.
        enemy.GetComponent<Enemy1>().rangeRandomMax = rangeRandomMax*2;
        enemy.GetComponent<Enemy1>().rangeRandomMin = (int)(rangeRandomMax * 1.5f);

        enemy.transform.SetParent(enemies_group);
        // Double scale spans two columns and two rows. x is shifted half a cell (75) to sit
        // between bossPos and bossPos + 1, and y 825 is midway between rows 1 and 2 (750 and 900).
        enemy.transform.localScale = new Vector3(2, 2, 2);

        enemy.transform.localPosition = new Vector3(posX * 150 + 75, 825, 0);
        enemy.tag = "Enemy";
    }
    #endregion

    #region Game CallBack
    public void restartButton()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void pauseButton()
    {
        // Stops all deltaTime movement and the wave timer until resumeButton sets the scale back
        // to 1.
        Time.timeScale = 0;
        ShowFullAds();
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
        // timeScale is reset before leaving, since it persists into the loaded scene.
        SceneManager.LoadScene("HomeScreen");
    }

    public void shareButton()
    {
    }

    public void rateButton()
    {
        //Rate
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.weltavan.ballsrampage");
    }
    #endregion

    #region Tutorial
    public void func_ShowTutorial()
    {
        tutorialPanel.SetActive(true);
    }

    public void func_CloseTutorial()
    {
        tutorialPanel.SetActive(false);
    }
    #endregion
}
