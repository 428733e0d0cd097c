/*
 * Toggles background sound through BGSound and keeps the button's sprite in step with the state.
 * Start reads the current state from BGSound; each press flips it and updates the sprite. When
 * BGSound is absent, the button does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteVolume : MonoBehaviour
{
    public Image btn_volume;
    public Sprite VolumeOn;
    public Sprite VolumeOff;



    /// <summary>
    /// Local copy of the sound state, loaded from BGSound in Start and flipped on each press.
    /// </summary>
    bool SoundState = true;

    // Start is called before the first frame update
    void Start()
    {
        if (BGSound.instance != null)
        {
            if (BGSound.instance.StateOfSound() == true)
            {
                SoundState = true;
                btn_volume.sprite = VolumeOn;
            }
            else
            {
                SoundState = false;
                btn_volume.sprite = VolumeOff;
            }
        }
    }

    public void func_ModifyVolume()
    {
        if (BGSound.instance != null)
        {
            if (SoundState == true)
            {
                SoundState = false;
                btn_volume.sprite = VolumeOff;
                BGSound.instance.VolumeOff();
            }
            else
            {
                SoundState = true;
                btn_volume.sprite = VolumeOn;
                BGSound.instance.VolumeOn();
            }
        }
    }






}
