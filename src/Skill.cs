using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Laser power-up of GamePlay: costs 40 coins and fires a row of seven lasers upward. When all
/// seven are done, LaserBeam_Skill starts the next turn.
/// </summary>
public class Skill : MonoBehaviour
{
    public static Skill instance;

    public GameObject btn_Skill01;
    public GameObject prefabs_Laser;
    public int count = 7;

    void Awake()
    {
        MakeInstance();
    }

    void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void func_Skill01()
    {
        // Only allowed while no shot is under way and the player has at least 40 coins.
        if (CoinController.instance != null && CoinController.instance.GetCoinFromDevice() >= 40 && GamePlayController.instance.Run == false)
        {
            // Enemy makes the button usable again when the blocks finish their next step.
            btn_Skill01.GetComponent<Button>().interactable = false;
            // No shot while the lasers fly; startTurn clears Run again.
            GamePlayController.instance.Run = true;
            CoinController.instance.MinusCoinToDevice(40);
            GamePlayController.instance.ReloadCoinText();
            count = 0;
            // One laser per column, -450 to 450, staggered below the board.
            for (int i = -3; i < 4; i++)
            {
                GameObject laser = Instantiate(prefabs_Laser);
                laser.transform.SetParent(IBAC.instance.item_group);
                laser.transform.localScale = new Vector3(1f, 1f, 1f);
                laser.transform.localPosition = new Vector3(i * 150, -1200f - 100 * Random.Range(0f, 8f), 0f);
                laser.transform.localRotation = Quaternion.identity;
                // Direction -1 moves LaserBeam_Skill up, toward its count height of 2000.
                laser.GetComponent<LaserBeam_Skill>().direction = -1;
            }
        }
    }
}
