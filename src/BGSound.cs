/*
 * Keeps one background-audio object alive across scene loads and stores a sound on/off flag in
 * PlayerPrefs under SoundState, where 1 means on. Awake writes 1 on first run, then applies the
 * saved flag to the global AudioListener volume. VolumeOn and VolumeOff set the volume and the
 * stored flag together.
 */
using UnityEngine;
using UnityEngine.UI;

public class BGSound : MonoBehaviour
{
    public static BGSound instance;
    public const string SoundState = "SoundState";
    public AudioSource BG;
    void Awake()
    {
        MakeInstance();
        if (!PlayerPrefs.HasKey(SoundState))
        {
            PlayerPrefs.SetInt(SoundState, 1);
        }
        if (PlayerPrefs.GetInt(SoundState) == 1)
        {
            AudioListener.volume = 1f;
        }
        else
        {
            AudioListener.volume = 0f;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        BG = GetComponent<AudioSource>();
    }
    /// <summary>
    /// A copy that arrives with a reloaded scene destroys its whole GameObject, so the first
    /// instance keeps playing.
    /// </summary>
    void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public bool StateOfSound()
    {
        if (PlayerPrefs.GetInt(SoundState) == 1)
        {
            return true;
        }
        return false;
    }
    public void VolumeOn()
    {
        AudioListener.volume = 1f;
        PlayerPrefs.SetInt(SoundState, 1);
    }
    public void VolumeOff()
    {
        AudioListener.volume = 0f;
        PlayerPrefs.SetInt(SoundState, 0);
    }
}
