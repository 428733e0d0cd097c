/*
 * Keeps three high scores in the PlayerPrefs keys "HS", "HS1" and "HS2" behind a single persistent
 * instance. Each setter calls PlayerPrefs.Save, so a new score is written to disk at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreController : MonoBehaviour
{
    public static HighScoreController instance;
    public const string HS = "HS";
    public const string HS1 = "HS1";
    public const string HS2 = "HS2";

    void Awake()
    {
        // The keys are seeded with 0 before MakeInstance runs, so even a copy that is about to be
        // destroyed can write these defaults, but only when a key is absent.
        if (!PlayerPrefs.HasKey(HS))
        {
            SetHSToDevice(0);
        }

        if (!PlayerPrefs.HasKey(HS1))
        {
            SetHS1ToDevice(0);
        }

        if (!PlayerPrefs.HasKey(HS2))
        {
            SetHS2ToDevice(0);
        }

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
    public int GetHSFromDevice()
    {
        return PlayerPrefs.GetInt(HS);
    }
    // Set save
    public void SetHSToDevice(int score)
    {
        PlayerPrefs.SetInt(HS, score);
        PlayerPrefs.Save();
    }

    // Get save
    public int GetHS1FromDevice()
    {
        return PlayerPrefs.GetInt(HS1);
    }
    // Set save
    public void SetHS1ToDevice(int score)
    {
        PlayerPrefs.SetInt(HS1, score);
        PlayerPrefs.Save();
    }

    // Get save
    public int GetHS2FromDevice()
    {
        return PlayerPrefs.GetInt(HS2);
    }
    // Set save
    public void SetHS2ToDevice(int score)
    {
        PlayerPrefs.SetInt(HS2, score);
        PlayerPrefs.Save();
    }
}
