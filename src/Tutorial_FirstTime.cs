using UnityEngine;
using UnityEngine.UI;

public class Tutorial_FirstTime : MonoBehaviour
{
    public static Tutorial_FirstTime instance;

    public int FT;
    public const string FirstTime = "FirstTime";

    // Start is called before the first frame update
    void Start()
    {
        MakeInstance();

        if (!PlayerPrefs.HasKey(FirstTime))
        {
            PlayerPrefs.SetInt(FirstTime, 0);
        }
    }

    void MakeInstance()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// Any nonzero value counts as shown. Only 0 or a missing key means the tutorial has not been
    /// seen yet.
    /// </summary>
    public bool Already_Tutorial_FirstTime() // Da show tutorial hay chua?
    {
        if(PlayerPrefs.GetInt(FirstTime) == 0)
        {
            return false; // CHUA
        }
        else
        {
            return true; // ROI
        }  
    }

    /// <summary>
    /// Only records the flag and displays nothing, so later calls to Already_Tutorial_FirstTime
    /// return true.
    /// </summary>
    public void Show_Tutorial_FirstTime() // Show Tutorial lan dau tien trong doi
    {
        PlayerPrefs.SetInt(FirstTime, 1);
    }
}
