using UnityEngine;

/// <summary>
/// Keeps the unfinished GamePlay round: the score under SCORE, the ball count under AMOUNTOFBALL,
/// and for each of the 56 board slots (7 columns x 8 rows) a block's life under BOXS, its type under
/// TYPES and an item's type under ITEMS, with the slot number added to the key. A slot reading 0 is
/// empty. It persists across scene loads.
/// </summary>
public class SaveGameController : MonoBehaviour
{
    public static SaveGameController instance;
    public const string SCORE = "SCORE";
    public const string AMOUNTOFBALL = "AMOUNTOFBALL";
    public const string BOXS = "BOXS";
    public const string TYPES = "TYPES";
    public const string ITEMS = "ITEMS";
    public int AMOUNTOFBOX = 56;

    void Awake()
    {
        MakeInstance();
    }

    void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Get save
    public int GetValue_Score()
    {
        return PlayerPrefs.GetInt(SCORE);
    }
    // Set save
    public void SetValue_Score(int score)
    {
        PlayerPrefs.SetInt(SCORE, score);
    }

    public int GetValue_AmounOfBall()
    {
        return PlayerPrefs.GetInt(AMOUNTOFBALL);
    }
    public void SetValue_AmounOfBall(int amount)
    {
        PlayerPrefs.SetInt(AMOUNTOFBALL, amount);
    }

    public int GetValue_Boxs(int pos)
    {
        return PlayerPrefs.GetInt(BOXS + pos);
    }
    public void SetValue_Boxs(int pos, int life)
    {
        PlayerPrefs.SetInt(BOXS + pos, life);
    }

    public int GetValue_Types(int pos)
    {
        return PlayerPrefs.GetInt(TYPES + pos);
    }
    public void SetValue_Types(int pos, int type)
    {
        PlayerPrefs.SetInt(TYPES + pos, type);
    }

    public int GetValue_Items(int pos)
    {
        return PlayerPrefs.GetInt(ITEMS + pos);
    }
    public void SetValue_Items(int pos, int type)
    {
        PlayerPrefs.SetInt(ITEMS + pos, type);
    }

    /// <summary>
    /// Empties every slot, so a block or item that is gone since the last save does not come back.
    /// </summary>
    public void ResetBox()
    {
        for (int i = 0; i < AMOUNTOFBOX; i++)
        {
            PlayerPrefs.DeleteKey(BOXS + i);
            PlayerPrefs.DeleteKey(TYPES + i);
            PlayerPrefs.DeleteKey(ITEMS + i);
        }
    }

    /// <summary>
    /// Forgets the whole round; with the score back at 0 the next GamePlay starts a new game.
    /// </summary>
    public void ResetEveryThing()
    {
        PlayerPrefs.DeleteKey(SCORE);
        PlayerPrefs.DeleteKey(AMOUNTOFBALL);
        ResetBox();
    }
}
