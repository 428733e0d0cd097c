/*
 * Runs the wave-based round. It keeps a static instance, spawn columns taken from a parent's
 * children, the live enemy list, the score, coins, and the lose, pause and tutorial panels. Awake
 * loads coins, registers the instance and reads the enemy size and spawn points. Start passes size
 * and spacing to ItemManager2 and opens with a double wave raised two lines. When the ball
 * returns, FinishCurrentWave spawns a single or double wave depending on whether any enemy sits at
 * y 2.3 or above, then raises enemies and items by the same number of lines. Lose stores the high
 * score, shows the panel and clears enemies at or above that height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class GamePlayController2 : MonoBehaviour
{
    public static GamePlayController2 instance;
    //UI
    public GameObject panelLose;
    public GameObject panelPause;
    public GameObject panelTutorial;
    public GameObject buttonContinueAds;
    public Text textScoreInGamePlay;
    public Text textScoreInLosePanel;
    public Text textHighScoreInLosePanel;
    public Text textCoin;
    // Prefabs
    public GameObject prefabEnemiesRect;
    public GameObject prefabEnemiesCircle;
    public GameObject prefabEnemiesHexagon;
    public GameObject prefabEnemiesHexagon1;
    public GameObject prefabEnemiesTriangle;
    public Transform prefabEnemiesSpawnGroup;
    public Transform positionSpawnEnemiesParent;
    // Data 
    public Vector3 sizeOfEnemies;
    /// <summary>
    /// The integer form of Random.Range excludes its upper bound, so wave sizes fall between min
    /// and max minus 1. The life limits below work the same way.
    /// </summary>
    public int minQuantityOfEnemiesSpawnNewWave = 3;
    public int maxQuantityOfEnemiesSpawnNewWave = 4;
    public int minLifeOfEnemiesSpawnNewWave = 1;
    public int maxLifeOfEnemiesSpawnNewWave = 4;
    public float waveSpacing = .1f;
    public List<Transform> positionSpawnEnemies;
    public List<Enemy2> enemies;
    //state
    public bool isLose = false;
    public bool isPause = false;
    //Manager
    private ItemManager2 itemManager;
    private bool isUp1Line = false;
    private int score = 0;
    private int coin = 0;
    /// <summary>
    /// Counts rows spawned since the last boss row. At 3 or more, the next row picks one boss slot
    /// and the counter resets.
    /// </summary>
    private int isBoss = 0;
    void Awake()
    {
        Application.targetFrameRate = 60; // set FPS
        if (CoinController.instance != null)
        {
            coin = CoinController.instance.GetCoinFromDevice();
            textCoin.text = coin.ToString();
        }
       
        // Keeps the first instance registered. Any later copy leaves instance unchanged.
        MakeInstance();
        // Row height comes from the first BoxCollider2D under the rectangle prefab. Each row is
        // that height plus waveSpacing apart.
        sizeOfEnemies = prefabEnemiesRect.GetComponentInChildren<BoxCollider2D>().size; //Enemies size
        GetPositionSpawnEnemies();
    }
    void Start()
    {
        itemManager = ItemManager2.instance;
        // Transfer data
        itemManager.sizeOfEnemies = sizeOfEnemies;
        itemManager.waveSpacing = waveSpacing;

        // New rows are built at row offsets 0 and -1 first, then everything, old and new, moves up
        // two rows together.
        Create2EnemiesWave();
        CallAllEnemiesUp2Line();
        itemManager.CallAllItemsUp2Line();
    }
    private void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    public List<Enemy2> deleteList = new List<Enemy2>();

    private void GetPositionSpawnEnemies()
    {
        // GetComponentsInChildren includes the parent itself, which is skipped. The child order
        // becomes the column index that randomPos draws from.
        Transform[] positionSpawnArr = positionSpawnEnemiesParent.GetComponentsInChildren<Transform>();
        foreach (Transform transform in positionSpawnArr)
        {
            if (transform != positionSpawnEnemiesParent)
            {
                positionSpawnEnemies.Add(transform);
            }
        }
    }
    public void FinishCurrentWave()
    {
        CheckUp1or2lines();
        if (!isUp1Line)
        {
            Create2EnemiesWave();
            CallAllEnemiesUp2Line();
            itemManager.CallAllItemsUp2Line();
        }
        else
        {
            Create1EnemiesWave();
            CallAllEnemiesUp1Line();
            itemManager.CallAllItemsUp1Line();
        }
    }
    /// <summary>
    /// Two lines are raised only if every enemy is below 2.3, and an empty list also counts as
    /// that. For example, 5 enemies with one at 2.5 gives a count of 4, not 5, so only one line is
    /// raised.
    /// </summary>
    private void CheckUp1or2lines()
    {
        int countIsUpLine = 0;
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].transform.position.y < 2.3f)
            {
                countIsUpLine++;
            }
        }
        if (countIsUpLine == enemies.Count)
        {
            isUp1Line = false;
        }
        else
        {
            isUp1Line = true;
        }
    }
    public void CallAllEnemiesUp2Line()
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].CallUp2Line();
        }
    }
    public void CallAllEnemiesUp1Line()
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].CallUp1Line();
        }
    }
    private void Create2EnemiesWave()
    {
        int enemiesNumber = Random.Range(minQuantityOfEnemiesSpawnNewWave, maxQuantityOfEnemiesSpawnNewWave);
        int number1 = Random.Range(2, enemiesNumber - 2);
        // Each row gets distinct columns. Index 0 of a row is offered to the item spawner, and
        // enemies fill indices from 1, so a row of k slots holds k-1 enemies.
        int[] arr1 = randomPos(number1);
        int[] arr2 = randomPos(enemiesNumber - number1);
        int[] allarr = new int[enemiesNumber];
        int n = 0;
        for (int i = 0; i < arr1.Length; i++)
        {
            allarr[n] = arr1[i];
            n++;
        }
        for (int j = 0; j < arr2.Length; j++)
        {
            allarr[n] = arr2[j];
            n++;
        }
        // Row 0 sits at the first spawn point's height, and row -1 sits one row height lower.
        // ItemManager2 decides whether an item actually appears.
        itemManager.CreateItem(new Vector3(positionSpawnEnemies[arr1[0]].position.x, (positionSpawnEnemies[0].position.y + 0 * (sizeOfEnemies.y + waveSpacing)), 0));
        if (isBoss >= 3)
        {
            // Picks which enemy slot of this row gets random life instead of 1, then resets the
            // counter.
            int random = Random.Range(0, arr1.Length);
            for (int j = 1; j < arr1.Length; j++)
            {
                if (j == random)
                {
                    CreateEnemy(arr1[j], 0, true);
                }
                else
                {
                    CreateEnemy(arr1[j], 0, false);
                }
            }
            isBoss = 0;
        }
        else
        {
            for (int j = 1; j < arr1.Length; j++)
            {
                CreateEnemy(arr1[j], 0, false);
            }
            // Each of the two rows counts separately, so a double wave advances the counter by 2.
            isBoss++;
        }
        
        itemManager.CreateItem(new Vector3(positionSpawnEnemies[arr2[0]].position.x, (positionSpawnEnemies[0].position.y + -1 * (sizeOfEnemies.y + waveSpacing)), 0));
        if (isBoss >= 3)
        {
            int random = Random.Range(0, arr2.Length);
            for (int j = 1; j < arr2.Length; j++)
            {
                if (j == random)
                {
                    CreateEnemy(arr2[j], -1, true);
                }
                else
                {
                    CreateEnemy(arr2[j], -1, false);
                }
            }
            isBoss = 0;
        }
        else
        {
            for (int j = 1; j < arr2.Length; j++)
            {
                CreateEnemy(arr2[j], -1, false);
            }
            isBoss++;
        }
        
        
    }
    private void Create1EnemiesWave()
    {
        // Integer division halves the minimum: with the default 3 it becomes 1, so a single wave
        // has 1 to 3 slots.
        int enemiesNumber = Random.Range(minQuantityOfEnemiesSpawnNewWave/2, maxQuantityOfEnemiesSpawnNewWave);
        int number1 = Random.Range(1, enemiesNumber);
        int[] arr1 = randomPos(number1);
        itemManager.CreateItem(new Vector3(positionSpawnEnemies[arr1[0]].position.x, (positionSpawnEnemies[0].position.y + 0 * (sizeOfEnemies.y + waveSpacing)), 0));
        if (isBoss >= 3)
        {
            int random = Random.Range(0, arr1.Length);
            for (int j = 1; j < arr1.Length; j++)
            {
                if (j == random)
                {
                    CreateEnemy(arr1[j], 0, true);
                }
                else
                {
                    CreateEnemy(arr1[j], 0, false);
                }
            }
            isBoss = 0;
        }
        else
        {
            for (int j = 1; j < arr1.Length; j++)
            {
                CreateEnemy(arr1[j], 0, false);
            }
        }
        // Unlike the double wave, this increment runs after both branches, so the counter stands
        // at 1 after a boss row.
        isBoss++;
        
    }
    /// <summary>
    /// Draws _number distinct column indices by rejection. Each new draw is checked against all
    /// earlier ones, and any match forces a redraw and a fresh full pass. The loop ends only after
    /// a pass with no match. This requires _number to be at most the number of spawn columns, or
    /// the loop never finishes.
    /// </summary>
    private int[] randomPos(int _number)
    {
        int[] arr1 = new int[_number];
        for (int i = 0; i < arr1.Length; i++)
        {
            arr1[i] = Random.Range(0, positionSpawnEnemies.Count);
            if (i > 0)
            {
                int j = 0;
                int countj = 0;
                do
                {
                    if (j >= i)
                    {
                        j = 0;
                        countj = 0;
                    }
                    if (arr1[i] == arr1[j])
                    {
                        arr1[i] = Random.Range(0, positionSpawnEnemies.Count);
                    }
                    else
                    {
                        countj++;
                    }
                    j++;
                } while (countj < i);
            }
        }
        return arr1;
    }
    private void CreateEnemy(int posX,int posY, bool _isBoss)
    {
        // Yields 1 to 5, one per prefab with equal odds, so the default branch is never reached.
        int enemiesType = Random.Range(1, 6);
        GameObject prefabEnemies = prefabEnemiesRect;
        switch(enemiesType)
        {
            case 1:
                prefabEnemies = prefabEnemiesRect;
                break;
            case 2:
                prefabEnemies = prefabEnemiesCircle;
                break;
            case 3:
                prefabEnemies = prefabEnemiesHexagon;
                break;
            case 4:
                prefabEnemies = prefabEnemiesHexagon1;
                break;
            case 5:
                prefabEnemies = prefabEnemiesTriangle;
                break;
            default:
                prefabEnemies = prefabEnemiesRect;
                break;
        }
        GameObject go = Instantiate(prefabEnemies);
        Enemy2 enemy = go.GetComponent<Enemy2>();
        if (_isBoss)
        {
            // With the default limits a boss gets 1 to 3 lives; every other enemy gets exactly 1.
            enemy.SetLife(Random.Range(minLifeOfEnemiesSpawnNewWave, maxLifeOfEnemiesSpawnNewWave));
        }
        else
        {
            enemy.SetLife(1);
        }
        go.transform.SetParent(prefabEnemiesSpawnGroup);
        go.transform.position = new Vector3(positionSpawnEnemies[posX].position.x, (positionSpawnEnemies[0].position.y + posY * (sizeOfEnemies.y + waveSpacing)),0);
        // Set right after Instantiate, before the enemy's Start runs ChangeSprite, so the first
        // sprite already sees these values.
        enemy.maxLife = maxLifeOfEnemiesSpawnNewWave;
        // Each rise moves an enemy one full row: enemy height plus the gap.
        enemy.waveSpacing = sizeOfEnemies.y + waveSpacing;
        enemies.Add(enemy);
    }

    public void IncreaseScore()
    {
        score++;
        textScoreInGamePlay.text = score.ToString();
    }
    public void IncreaseCoin()
    {
        coin++;
        if (CoinController.instance != null)
        {
            CoinController.instance.AddCoinToDevice(1);
        }
        textCoin.text = coin.ToString();
    }
    public void Lose()
    {
        // The isLose guard makes repeated DeadLine contacts do nothing until AfterPressContinue
        // clears it.
        if (!isLose)
        {
            isLose = true;
            ShowFullAds();
            textScoreInLosePanel.text = score.ToString();
            if (HighScoreController.instance != null)
            {
                if (score > HighScoreController.instance.GetHS2FromDevice())
                {
                    HighScoreController.instance.SetHS2ToDevice(score);
                }
            }
            if (HighScoreController.instance != null)
            {
                // The high score is read after any update, so the panel shows the new value on a
                // record run.
                textHighScoreInLosePanel.text = HighScoreController.instance.GetHS2FromDevice().ToString();   
            }
            if (LeaderBoardController.instance != null)
            {
                LeaderBoardController.instance.ReportScore2(HighScoreController.instance.GetHS2FromDevice());
            }
            panelLose.SetActive(true);
            // Removes only enemies at or above y 2.3, so rows below stay if play continues.
            DeleteAllEnemies();
        }
        
    }
    public void f_ContinueGameButton()
    {
        if (UnityAds.instance != null)
        {
            UnityAds.instance.ShowRewardedVideo();
        }
    }
    public void AfterPressContinue()
    {
        isLose = false;
        panelLose.SetActive(false);
        // Only resets state and panels. The enemies removed in Lose are not restored.
        buttonContinueAds.SetActive(false);
    }
    public void DeleteAllEnemies()
    {
        
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].transform.position.y >= 2.3f)
            {
                // Enemies are collected first and removed afterward, because removing from enemies
                // while indexing it would skip elements.
                deleteList.Add(enemies[i]);
            }
        }
        foreach (Enemy2 enemy in deleteList)
        {
            enemies.Remove(enemy);
            Destroy(enemy.gameObject);
        }

        deleteList.Clear();
    }
    
    public void f_ShowPausePanel()
    {
        // isPause is read by Player2 to block aiming and shooting. Time.timeScale is not changed
        // here.
        isPause = true;
        panelPause.SetActive(true);
    }
    public void f_UnShowPausePanel()
    {
        isPause = false;
        panelPause.SetActive(false);
    }
    public void f_ShowTutorialPanel()
    {
        isPause = true;
        panelTutorial.SetActive(true);
    }
    public void f_UnShowTutorialPanel()
    {
        isPause = false;
        panelTutorial.SetActive(false);
    }
    public void f_HomeButton()
    {
        SceneManager.LoadScene("HomeScreen");
    }
    public void f_RestartButton()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    public void f_ShareFaceBookButton()
    {

    }
    public void f_RateButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ballgame");
    }
    private void ShowFullAds()
    {
        if (AdsController.instance != null)
        {
            AdsController.instance.ShowInterstitial();
            AdsController.instance.RequestInterstitial();
        }
    }
}
