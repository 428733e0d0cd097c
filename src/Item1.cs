/*
 * Drives a falling pickup: it moves down with the enemies unless frozen. When an object tagged
 * Clone touches it, it applies the effect chosen by its own tag. Ball, coin, boom and freeze
 * pickups vanish at once, while lasers and bounce items stay two more seconds. Effects reach other
 * objects through static instances: Player1, CoinController, GamePlayController1 and IBAC1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item1 : MonoBehaviour
{
    public AudioClip _Sound_Effect;
    public GameObject _PS_Effect;

    /// <summary>
    /// Set once the delayed removal has started, so repeated hits do not queue more coroutines.
    /// </summary>
    public bool isDestroyNextTurn;
    public float speed = 30;

    IBAC1 iBAC;

    void Start()
    {
        // Cached here because Movement reads the freeze flag through it every frame.
        iBAC = IBAC1.instance;
    }

    void Update()
    {
        Movement();
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        // The pickup's own tag picks its behaviour, and each branch reacts only to objects tagged
        // Clone.
        if (this.gameObject.tag == "IncreaseBall")
        {
            if (target.tag == "Clone")
            {
                Player1.instance.IncreaseAmountOfCloneBall();
                AudioSource.PlayClipAtPoint(_Sound_Effect, this.transform.position);
                Destroy(this.gameObject);
            }
        }
        else if (this.gameObject.tag == "Coin")
        {
            if (target.tag == "Clone")
            {
                if (CoinController.instance != null)
                {
                    // Adds one coin to the stored total, then refreshes the on-screen count from
                    // it.
                    CoinController.instance.AddCoinToDevice(1);
                }

                if (GamePlayController1.instance != null)
                {
                    GamePlayController1.instance.ReloadCoinText();
                }

                AudioSource.PlayClipAtPoint(_Sound_Effect, this.transform.position);
                Destroy(this.gameObject);
            }
        }
        else if (this.gameObject.tag == "BoomItem")
        {
            if (target.tag == "Clone")
            {
                // The effect is created at this position under item_group, and the pickup is
                // removed right away.
                Instantiate(_PS_Effect, this.transform.position, Quaternion.identity, IBAC1.instance.item_group);
                AudioSource.PlayClipAtPoint(_Sound_Effect, this.transform.position);
                Destroy(this.gameObject);
            }
        }
        else if (this.gameObject.tag == "LaserItem_Horizontal")
        {
            if (target.tag == "Clone")
            {
                GameObject Laser1 = Instantiate(_PS_Effect);
                Laser1.transform.SetParent(IBAC1.instance.item_group);
                Laser1.transform.localScale = new Vector3(1, 1, 1);
                // Beams start at local x 1000 and -1000 on this item's row and get opposite
                // directions. Local positions line up because both this item and the beams sit
                // under item_group.
                Laser1.transform.localPosition = new Vector3(1000, this.transform.localPosition.y, this.transform.localPosition.z);
                Laser1.transform.localRotation = Quaternion.identity;

                Laser1.GetComponent<LaserBeam_Horizontal>().direction = 1;

                GameObject Laser2 = Instantiate(_PS_Effect);
                Laser2.transform.SetParent(IBAC1.instance.item_group);
                Laser2.transform.localScale = new Vector3(1, 1, 1);
                Laser2.transform.localPosition = new Vector3(-1000, this.transform.localPosition.y, this.transform.localPosition.z);
                Laser2.transform.localRotation = Quaternion.identity;

                Laser2.GetComponent<LaserBeam_Horizontal>().direction = -1;

                AudioSource.PlayClipAtPoint(_Sound_Effect, this.transform.position);
                // The item stays for two seconds, so every ball that touches it in that time fires
                // another pair of beams.
                DestroyNextTurn();
            }
        }
        else if (this.gameObject.tag == "LaserItem_Vertical")
        {
            if (target.tag == "Clone")
            {
                GameObject Laser3 = Instantiate(_PS_Effect);
                Laser3.transform.SetParent(IBAC1.instance.item_group);
                Laser3.transform.localScale = new Vector3(1, 1, 1);
                // Same as the horizontal laser but along this item's column, starting at local y
                // 1200 and -1200.
                Laser3.transform.localPosition = new Vector3(this.transform.localPosition.x, 1200, this.transform.localPosition.z);
                Laser3.transform.localRotation = Quaternion.identity;

                Laser3.GetComponent<LaserBeam_Vertical>().direction = 1;

                GameObject Laser4 = Instantiate(_PS_Effect);
                Laser4.transform.SetParent(IBAC1.instance.item_group);
                Laser4.transform.localScale = new Vector3(1, 1, 1);
                Laser4.transform.localPosition = new Vector3(this.transform.localPosition.x, -1200, this.transform.localPosition.z);
                Laser4.transform.localRotation = Quaternion.identity;

                Laser4.GetComponent<LaserBeam_Vertical>().direction = -1;

                AudioSource.PlayClipAtPoint(_Sound_Effect, this.transform.position);
                DestroyNextTurn();
            }
        }
        else if(this.gameObject.tag == "BounceItem")
        {
            if (target.tag == "Clone")
            {
                AudioSource.PlayClipAtPoint(_Sound_Effect, this.transform.position);
                // Only a sound and the delayed removal happen here, and the item stays touchable
                // for two seconds.
                DestroyNextTurn();
            }
        }
        else if (this.gameObject.tag == "FreezeTimeItem")
        {
            if (target.tag == "Clone")
            {
                // Starts the freeze on IBAC1 and removes the pickup at once, without a sound.
                iBAC.FreezeSkillEffect();
                Destroy(this.gameObject);
            }
        }
    }

    private void Movement()
    {
        if (!iBAC.isFreeze)
        {
            // Same downward drift as Enemy1, so pickups keep their row alongside the blocks and
            // stop with them during a freeze or pause.
            transform.localPosition -= new Vector3(0, Time.deltaTime) * speed;
        }
    }

    private void DestroyNextTurn()
    {
        if (!isDestroyNextTurn)
        {
            isDestroyNextTurn = true;
            StartCoroutine(destroy());
        }
    }

    IEnumerator destroy()
    {
        // Scaled seconds, so a pause stretches the wait before removal.
        yield return new WaitForSeconds(2);
        Destroy(this.gameObject);
    }
}
