/*
 * Character store that shows which of 14 characters are owned, marks the selected one and lets the
 * player buy or pick a character. StartInt reads each id's saved unlock state and the saved
 * selection from CharacterSave, then updates the matching button's sprite and the cover's
 * position. Unlock(id) either selects an owned character and starts GamePlay, or asks
 * CoinController to approve a purchase. After a successful purchase it saves the unlock and the
 * selection and refreshes the screen through StartInt. Escape and the back button return to
 * HomeScreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class StoreController : MonoBehaviour
{ 
    /// <summary>
    /// Id of the selected character, read from CharacterSave in StartInt; here it is only used to
    /// place the cover.
    /// </summary>
    public int ChooseID = 1;
    /// <summary>
    /// Marker placed over the selected button; ChangePosChoose moves it to that button's world
    /// position.
    /// </summary>
    public GameObject cover;
    /// <summary>
    /// One button per character id: CRn pairs with CRn_bool and with sprite cr[n-1].
    /// </summary>
    public Button CR1, CR2, CR3, CR4, CR5, CR6, CR7, CR8, CR9, CR10, CR11, CR12, CR13, CR14;
    /// <summary>
    /// True means the character is owned. CR1_bool starts true, so character 1 counts as owned even
    /// with no saved unlock. StartInt only ever sets these flags to true, never back to false.
    /// </summary>
    public bool CR1_bool = true, CR2_bool, CR3_bool, CR4_bool, CR5_bool, CR6_bool, CR7_bool, CR8_bool, CR9_bool, CR10_bool,
        CR11_bool, CR12_bool, CR13_bool, CR14_bool;
    /// <summary>
    /// Owned-character sprites indexed by id minus one, so at least 14 entries are needed; id 14
    /// reads cr[13].
    /// </summary>
    public Sprite[] cr;
    public Sprite unlock;

    // Start is called before the first frame update
    void Start()
    {
        StartInt();
    }

    // Update is called once per frame
    void Update()
    {
        // Escape (the Android back key) leaves the store the same way BackButton does.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("HomeScreen");
        }
    }
    public void BackButton()
    {
        SceneManager.LoadScene("HomeScreen");
    }
    public void ShowAd()
    {
        // Uses UnityAds.instance directly, so it depends on that singleton already existing when
        // the button is pressed.
        UnityAds.instance.ShowRewardedVideo_WatchVideo();
    }
    /// <summary>
    /// Redraws the store from saved data. If CharacterSave.instance is null nothing runs: the flags
    /// keep their inspector values and the cover stays where it is.
    /// </summary>
    public void StartInt()
    {
        if (CharacterSave.instance != null)
        {
            // Any nonzero saved value counts as unlocked. The flag is set, the button takes its
            // owned sprite cr[0] and is scaled to 0.6.
            if (CharacterSave.instance.GetCR_Lock(1) != 0)
            {
                CR1_bool = true;
                CR1.GetComponent<Image>().sprite = cr[0];
                CR1.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            // Id 2 follows the same pattern with cr[1]. Running StartInt again only rewrites the
            // same values, which is why Unlock can call it after every change.
            if (CharacterSave.instance.GetCR_Lock(2) != 0)
            {
                CR2_bool = true;
                CR2.GetComponent<Image>().sprite = cr[1];
                CR2.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            if (CharacterSave.instance.GetCR_Lock(3) != 0)
            {
                CR3_bool = true;
                CR3.GetComponent<Image>().sprite = cr[2];
                CR3.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            if (CharacterSave.instance.GetCR_Lock(4) != 0)
            {
                CR4_bool = true;
                CR4.GetComponent<Image>().sprite = cr[3];
                CR4.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            if (CharacterSave.instance.GetCR_Lock(5) != 0)
            {
                CR5_bool = true;
                CR5.GetComponent<Image>().sprite = cr[4];
                CR5.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            if (CharacterSave.instance.GetCR_Lock(6) != 0)
            {
                CR6_bool = true;
                CR6.GetComponent<Image>().sprite = cr[5];
                CR6.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            if (CharacterSave.instance.GetCR_Lock(7) != 0)
            {
                CR7_bool = true;
                CR7.GetComponent<Image>().sprite = cr[6];
                CR7.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            if (CharacterSave.instance.GetCR_Lock(8) != 0)
            {
                CR8_bool = true;
                CR8.GetComponent<Image>().sprite = cr[7];
                CR8.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            // Ids 9 to 14 continue the pattern. A locked id keeps whatever sprite and scale its
            // button already had, since there is no else branch.
            if (CharacterSave.instance.GetCR_Lock(9) != 0)
            {
                CR9_bool = true;
                CR9.GetComponent<Image>().sprite = cr[8];
                CR9.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            if (CharacterSave.instance.GetCR_Lock(10) != 0)
            {
                CR10_bool = true;
                CR10.GetComponent<Image>().sprite = cr[9];
                CR10.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            if (CharacterSave.instance.GetCR_Lock(11) != 0)
            {
                CR11_bool = true;
                CR11.GetComponent<Image>().sprite = cr[10];
                CR11.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            if (CharacterSave.instance.GetCR_Lock(12) != 0)
            {
                CR12_bool = true;
                CR12.GetComponent<Image>().sprite = cr[11];
                CR12.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            if (CharacterSave.instance.GetCR_Lock(13) != 0)
            {
                CR13_bool = true;
                CR13.GetComponent<Image>().sprite = cr[12];
                CR13.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            // The last slot: id 14 reads save slot 14 and sprite cr[13], so cr must reach index 13
            // whenever this id is unlocked.
            if (CharacterSave.instance.GetCR_Lock(14) != 0)
            {
                CR14_bool = true;
                CR14.GetComponent<Image>().sprite = cr[13];
                CR14.GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 0.6f);
            }
            // The selection is read after the unlock checks. For example, a saved value of 5 moves
            // the cover over CR5, and an id outside 1 to 14 falls back to CR1.
            ChooseID = CharacterSave.instance.GetCR();
            ChangePosChoose(ChooseID);
        }
    }
    /// <summary>
    /// Handles a tap on character id. If the character is owned, it becomes the saved selection and
    /// GamePlay loads. If not, CoinController.BuyCR decides whether the purchase goes through, and
    /// the store stays open afterwards.
    /// </summary>
    public void Unlock(int id)
    {
        switch (id)
        {
            case 1:
                if (CR1_bool)
                {
                    // The selection is saved before StartInt runs, so the refresh already places
                    // the cover on this character before the scene changes.
                    CharacterSave.instance.SetCR(1);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR1_bool))
                {
                    // Runs only when BuyCR returns true. The unlock must be saved before StartInt,
                    // or GetCR_Lock(1) would still read 0 and the button would keep its locked
                    // look.
                    CharacterSave.instance.SetCR_Lock(1);
                    CharacterSave.instance.SetCR(1);
                    // After a purchase the player stays in the store; a second tap now takes the
                    // owned branch and starts GamePlay.
                    StartInt();
                }
                break;
            // Cases 2 to 14 repeat case 1 with their own flag, save slot and id; only the numbers
            // differ.
            case 2:
                if (CR2_bool)
                {
                    CharacterSave.instance.SetCR(2);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR2_bool))
                {
                    // Marks id 2 owned and selected; the next StartInt sets CR2_bool, so the
                    // following tap on this button starts the game.
                    CharacterSave.instance.SetCR_Lock(2);
                    CharacterSave.instance.SetCR(2);
                    StartInt();
                }
                break;
            case 3:
                if (CR3_bool)
                {
                    CharacterSave.instance.SetCR(3);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR3_bool))
                {
                    CharacterSave.instance.SetCR_Lock(3);
                    CharacterSave.instance.SetCR(3);
                    StartInt();
                }
                break;
            case 4:
                if (CR4_bool)
                {
                    CharacterSave.instance.SetCR(4);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR4_bool))
                {
                    CharacterSave.instance.SetCR_Lock(4);
                    CharacterSave.instance.SetCR(4);
                    StartInt();
                }
                break;
            case 5:
                if (CR5_bool)
                {
                    CharacterSave.instance.SetCR(5);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR5_bool))
                {
                    CharacterSave.instance.SetCR_Lock(5);
                    CharacterSave.instance.SetCR(5);
                    StartInt();
                }
                break;
            case 6:
                if (CR6_bool)
                {
                    CharacterSave.instance.SetCR(6);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR6_bool))
                {
                    // The same order applies to id 6: save the unlock, save the selection, then
                    // refresh so the sprite and cover update together.
                    CharacterSave.instance.SetCR_Lock(6);
                    CharacterSave.instance.SetCR(6);
                    StartInt();
                }
                break;
            case 7:
                if (CR7_bool)
                {
                    CharacterSave.instance.SetCR(7);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR7_bool))
                {
                    CharacterSave.instance.SetCR_Lock(7);
                    CharacterSave.instance.SetCR(7);
                    StartInt();
                }
                break;
            case 8:
                if (CR8_bool)
                {
                    CharacterSave.instance.SetCR(8);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR8_bool))
                {
                    CharacterSave.instance.SetCR_Lock(8);
                    CharacterSave.instance.SetCR(8);
                    StartInt();
                }
                break;
            case 9:
                if (CR9_bool)
                {
                    CharacterSave.instance.SetCR(9);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR9_bool))
                {
                    CharacterSave.instance.SetCR_Lock(9);
                    CharacterSave.instance.SetCR(9);
                    StartInt();
                }
                break;
            case 10:
                if (CR10_bool)
                {
                    CharacterSave.instance.SetCR(10);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR10_bool))
                {
                    // For ids of two digits the same numeric id is passed to SetCR_Lock, SetCR and
                    // GetCR_Lock, keeping the saved slots aligned with the buttons.
                    CharacterSave.instance.SetCR_Lock(10);
                    CharacterSave.instance.SetCR(10);
                    StartInt();
                }
                break;
            case 11:
                if (CR11_bool)
                {
                    CharacterSave.instance.SetCR(11);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR11_bool))
                {
                    CharacterSave.instance.SetCR_Lock(11);
                    CharacterSave.instance.SetCR(11);
                    StartInt();
                }
                break;
            case 12:
                if (CR12_bool)
                {
                    CharacterSave.instance.SetCR(12);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR12_bool))
                {
                    CharacterSave.instance.SetCR_Lock(12);
                    CharacterSave.instance.SetCR(12);
                    StartInt();
                }
                break;
            case 13:
                if (CR13_bool)
                {
                    CharacterSave.instance.SetCR(13);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR13_bool))
                {
                    CharacterSave.instance.SetCR_Lock(13);
                    CharacterSave.instance.SetCR(13);
                    StartInt();
                }
                break;
            case 14:
                if (CR14_bool)
                {
                    CharacterSave.instance.SetCR(14);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR14_bool))
                {
                    // Buying id 14 saves slot 14; StartInt then swaps in cr[13] and moves the
                    // cover onto CR14.
                    CharacterSave.instance.SetCR_Lock(14);
                    CharacterSave.instance.SetCR(14);
                    StartInt();
                }
                break;
            // Any id outside 1 to 14, such as 0 or 15, is handled exactly as id 1.
            default:
                if (CR1_bool)
                {
                    CharacterSave.instance.SetCR(1);
                    StartInt();
                    SceneManager.LoadScene("GamePlay");
                }
                else if (CoinController.instance.BuyCR(CR1_bool))
                {
                    CharacterSave.instance.SetCR_Lock(1);
                    CharacterSave.instance.SetCR(1);
                    StartInt();
                }
                break;
        }
    }
    /// <summary>
    /// Moves the cover to the world position of the button for id, so the cover and buttons share
    /// one canvas space.
    /// </summary>
    public void ChangePosChoose(int id)
    {
        switch (id)
        {
            case 1:
                cover.transform.position = CR1.transform.position;
                break;
            case 2:
                cover.transform.position = CR2.transform.position;
                break;
            case 3:
                cover.transform.position = CR3.transform.position;
                break;
            case 4:
                cover.transform.position = CR4.transform.position;
                break;
            case 5:
                cover.transform.position = CR5.transform.position;
                break;
            case 6:
                cover.transform.position = CR6.transform.position;
                break;
            case 7:
                cover.transform.position = CR7.transform.position;
                break;
            case 8:
                cover.transform.position = CR8.transform.position;
                break;
            case 9:
                cover.transform.position = CR9.transform.position;
                break;
            case 10:
                cover.transform.position = CR10.transform.position;
                break;
            case 11:
                cover.transform.position = CR11.transform.position;
                break;
            case 12:
                cover.transform.position = CR12.transform.position;
                break;
            case 13:
                cover.transform.position = CR13.transform.position;
                break;
            case 14:
                cover.transform.position = CR14.transform.position;
                break;
            default:
                // Unknown ids place the cover over CR1, matching the fallback in Unlock.
                cover.transform.position = CR1.transform.position;
                break;
        }
    }
}
