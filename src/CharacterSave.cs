/*
 * Keeps the selected character and the unlock state of fourteen characters in PlayerPrefs. Awake
 * seeds any missing key: "CR" holds the selected id and starts at 1, and "CR1" to "CR14" hold lock
 * flags, with CR1 starting at 1 and the rest at 0. SetCR and SetCR_Lock write these keys and GetCR
 * and GetCR_Lock read them. Update copies them every frame into the public fields ChooseID and
 * IsUnlockCR. The component survives scene loads, and the static instance points to the first copy
 * that ran Awake.
 */
using UnityEngine;

[System.Serializable]
public class CharacterSave : MonoBehaviour
{
    public static CharacterSave instance;
    public const string CR = "CR";

    public const string CR1 = "CR1";
    public const string CR2 = "CR2";
    public const string CR3 = "CR3";
    public const string CR4 = "CR4";
    public const string CR5 = "CR5";
    public const string CR6 = "CR6";
    public const string CR7 = "CR7";
    public const string CR8 = "CR8";
    public const string CR9 = "CR9";
    public const string CR10 = "CR10";
    public const string CR11 = "CR11";
    public const string CR12 = "CR12";
    public const string CR13 = "CR13";
    public const string CR14 = "CR14";

    public int ChooseID;
    /// <summary>
    /// Index i mirrors key "CR" + (i + 1), so IsUnlockCR[0] reflects CR1 and IsUnlockCR[13]
    /// reflects CR14; its length must stay equal to the 14 used in Update.
    /// </summary>
    public bool[] IsUnlockCR = new bool[14];


    private void Awake()
    {
        DontDestroyOnLoad(this);
        // Destroy takes effect at the end of the frame, so a duplicate still runs the rest of
        // Awake; MakeInstance leaves the existing instance in place, and the seeding below only
        // writes keys that are absent.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
        MakeInstance();

        // HasKey guards every default, so values already saved on the device are never overwritten
        // on later launches.
        if (!PlayerPrefs.HasKey(CR))
        {
            SetCR(1);
            Debug.Log("SetCR (1)");
        }
        // CR1 is seeded with 1, so the first character starts unlocked, while CR2 to CR14 start
        // locked at 0.
        if (!PlayerPrefs.HasKey(CR1))
        {
            PlayerPrefs.SetInt(CR1, 1);
            Debug.Log("CR1, 0");
        }
        if (!PlayerPrefs.HasKey(CR2))
        {
            PlayerPrefs.SetInt(CR2, 0);
            Debug.Log("CR2, 0");
        }
        if (!PlayerPrefs.HasKey(CR3))
        {
            PlayerPrefs.SetInt(CR3, 0);
            Debug.Log("CR3, 0");
        }
        if (!PlayerPrefs.HasKey(CR4))
        {
            PlayerPrefs.SetInt(CR4, 0);
            Debug.Log("CR4, 0");
        }
        if (!PlayerPrefs.HasKey(CR5))
        {
            PlayerPrefs.SetInt(CR5, 0);
            Debug.Log("CR5, 0");
        }
        if (!PlayerPrefs.HasKey(CR6))
        {
            PlayerPrefs.SetInt(CR6, 0);
            Debug.Log("CR6, 0");
        }
        if (!PlayerPrefs.HasKey(CR7))
        {
            PlayerPrefs.SetInt(CR7, 0);
            Debug.Log("CR7, 0");
        }
        if (!PlayerPrefs.HasKey(CR8))
        {
            PlayerPrefs.SetInt(CR8, 0);
            Debug.Log("CR8, 0");
        }
        if (!PlayerPrefs.HasKey(CR9))
        {
            PlayerPrefs.SetInt(CR9, 0);
            Debug.Log("CR9, 0");
        }
        if (!PlayerPrefs.HasKey(CR10))
        {
            PlayerPrefs.SetInt(CR10, 0);
            Debug.Log("CR10, 0");
        }
        if (!PlayerPrefs.HasKey(CR11))
        {
            PlayerPrefs.SetInt(CR11, 0);
            Debug.Log("CR11, 0");
        }
        if (!PlayerPrefs.HasKey(CR12))
        {
            PlayerPrefs.SetInt(CR12, 0);
            Debug.Log("CR12, 0");
        }
        if (!PlayerPrefs.HasKey(CR13))
        {
            PlayerPrefs.SetInt(CR13, 0);
            Debug.Log("CR13, 0");
        }
        if (!PlayerPrefs.HasKey(CR14))
        {
            PlayerPrefs.SetInt(CR14, 0);
            Debug.Log("CR14, 0");
        }
    }

    void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public int GetCR()
    {
        return PlayerPrefs.GetInt(CR);
    }
    // Set save
    public void SetCR(int level)
    {
        PlayerPrefs.SetInt(CR, level);
        // Stores the id and updates ChooseID at once, so the field is current before the next
        // Update re-reads it from PlayerPrefs.
        ChooseID = level;
    }

    public int GetCR_Lock(int id)
    {
        // Builds the key by string concatenation, for example id 3 gives "CR3"; any nonzero stored
        // value counts as unlocked in Update.
        return PlayerPrefs.GetInt(CR + id);
    }   

    /// <summary>
    /// Stores 1 under the key for id_unlock; there is no way here to set a flag back to 0.
    /// </summary>
    public void SetCR_Lock(int id_unlock)
    {
        switch (id_unlock)
        {
            case 1:
                PlayerPrefs.SetInt(CR1, 1);
                break;
            case 2:
                PlayerPrefs.SetInt(CR2, 1);
                break;
            case 3:
                PlayerPrefs.SetInt(CR3, 1);
                break;
            case 4:
                PlayerPrefs.SetInt(CR4, 1);
                break;
            case 5:
                PlayerPrefs.SetInt(CR5, 1);
                break;
            case 6:
                PlayerPrefs.SetInt(CR6, 1);
                break;
            case 7:
                PlayerPrefs.SetInt(CR7, 1);
                break;
            case 8:
                PlayerPrefs.SetInt(CR8, 1);
                break;
            case 9:
                PlayerPrefs.SetInt(CR9, 1);
                break;
            case 10:
                PlayerPrefs.SetInt(CR10, 1);
                break;
            case 11:
                PlayerPrefs.SetInt(CR11, 1);
                break;
            case 12:
                PlayerPrefs.SetInt(CR12, 1);
                break;
            case 13:
                PlayerPrefs.SetInt(CR13, 1);
                break;
            case 14:
                PlayerPrefs.SetInt(CR14, 1);
                break;
            // Any id outside 1 to 14, such as 0 or 15, falls through to here and unlocks CR1.
            default:
                PlayerPrefs.SetInt(CR1, 1);
                break;

        }
    }



    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ChooseID = PlayerPrefs.GetInt(CR);
        // For each i from 0 to 13 this reads key CR(i + 1); a stored value of 0 gives false and
        // any other value gives true.
        for(int i = 0; i < 14; i++)
        {
            if(GetCR_Lock(i+1) != 0)
            {
                IsUnlockCR[i] = true;
            }
            else
            {
                IsUnlockCR[i] = false;
            }
        }
    }
}
