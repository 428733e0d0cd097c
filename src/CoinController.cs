/*
 * Keeps the coin balance in the PlayerPrefs key "COIN" behind a single persistent instance. Every
 * method reads or writes that one key directly, including the 200-coin purchase check and the
 * 40-coin video reward.
 */
using UnityEngine;

[System.Serializable]
public class CoinController : MonoBehaviour
{
    public static CoinController instance;
    public const string COIN = "COIN";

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
    public int GetCoinFromDevice()
    {
        return PlayerPrefs.GetInt(COIN);
    }
    // Set save
    public void SetCoinToDevice(int level)
    {
        PlayerPrefs.SetInt(COIN, level);
    }

    public void AddCoinToDevice(int _number)
    {
        PlayerPrefs.SetInt(COIN, PlayerPrefs.GetInt(COIN) + _number);
    }

    public void MinusCoinToDevice(int _number)
    {
        PlayerPrefs.SetInt(COIN, PlayerPrefs.GetInt(COIN) - _number);
    }

    public bool BuyCR(bool IsUnLook)
    {
        // Deducts only when IsUnLook is false and the balance is at least 200; a balance of 250
        // becomes 50 and returns true, while 150 returns false and stays unchanged.
        if (!IsUnLook && PlayerPrefs.GetInt(COIN) >= 200)
        {
            PlayerPrefs.SetInt(COIN, PlayerPrefs.GetInt(COIN) - 200);
            return true;
        }
        return false;
    }

    public void AddCoinWatchVideo()
    {
        PlayerPrefs.SetInt(COIN, PlayerPrefs.GetInt(COIN) + 40);
    }
}
