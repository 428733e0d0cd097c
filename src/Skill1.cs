/*
 * Shows and hides a skill popup and runs a paid laser skill. The skill needs at least 40 coins and
 * GamePlayController1.Run to be false. It deducts 40 coins, spawns a row of upward lasers under
 * IBAC1's item group and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Skill1 : MonoBehaviour
{
    public static Skill1 instance;

    public GameObject btn_Skill01, SkillPanel;
    public GameObject prefabs_Laser;
    public int count = 7;
    // Start is called before the first frame update
    void Start()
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
    public void ShowPopUpSkill()
    {
        SkillPanel.SetActive(true);
    }
    public void UnShowPopUpSkill()
    {
        SkillPanel.SetActive(false);
    }
    public void func_Skill01()
    {
        if (CoinController.instance != null && CoinController.instance.GetCoinFromDevice() >= 40 && GamePlayController1.instance.Run == false)
        {
            // The coroutine locks the skill button for one second and then re-enables it.
            StartCoroutine(ShowSkillButton());
            CoinController.instance.MinusCoinToDevice(40);
            count = 0;
            // i runs from -3 to 3, so seven lasers are spawned at x = -450 to 450 in steps of 150.
            // Each y is between -1200 and -2000, because the random factor is 0 to 8.
            for (int i = -3; i < 4; i++)
            {
                GameObject laser = Instantiate(prefabs_Laser);
                laser.transform.SetParent(IBAC1.instance.item_group);
                laser.transform.localScale = new Vector3(1f, 1f, 1f);
                laser.transform.localPosition = new Vector3(i * 150, -1200f - 100 * Random.Range(0f, 8f), 0f);
                laser.transform.localRotation = Quaternion.identity;
                // Setting direction to -1 cancels the -1 inside LaserBeam_Skill1's movement, so
                // the laser travels along its local up axis.
                laser.GetComponent<LaserBeam_Skill1>().direction = -1;
            }
            UnShowPopUpSkill();
        }
    }
    public void WatchVideo()
    {
        if(UnityAds.instance != null)
        {
            UnityAds.instance.ShowRewardedVideo_WatchVideo();
            UnShowPopUpSkill();
        }
    }
    IEnumerator ShowSkillButton()
    {
        btn_Skill01.GetComponent<Button>().interactable = false;
        yield return new WaitForSeconds(1f);
        btn_Skill01.GetComponent<Button>().interactable = true;
    }
}
