/*
 * Places pickups on the same grid as the enemies and rebuilds saved pickups. It also holds the
 * freeze flag that every falling object and the wave timer check. Each randomPos call spawns a
 * ball and a coin in distinct random columns of one row, and every third call also spawns one
 * random skill item; the call counter carries across waves. FreezeSkillEffect raises isFreeze for
 * a fixed time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IBAC1 : MonoBehaviour
{
    public static IBAC1 instance;

    public Transform item_group;
    public GameObject ball, coin, boomItem, bounceItem, laserItem_Horizontal, laserItem_Vertical, freezeTimeItem;
    public bool isFreeze;
    /// <summary>
    /// Counts randomPos calls; it reaches 3 on every third call and is reset there.
    /// </summary>
    int count;
    private int[] pos;
    private float timeFreezeSkillEffect = 4;

    #region Function Unity

    private void Awake()
    {
        MakeInstance();
    }

    private void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    #endregion

    public void randomPos(int Y)
    {
        // The opening rows use calls 1 and 2, so the first skill item comes with row 1 of the
        // first timed wave, and later skill items shift between rows from wave to wave.
        count++;
        if (count == 3)
        {
            pos = new int[3];
        }
        else
        {
            pos = new int[2];
        }

        for (int i = 0; i < pos.Length; i++)
        {
            pos[i] = UnityEngine.Random.Range(-3, 4);

            if (i > 0)
            {
                int start = 0;
                // A local that shadows the field inside the loop; the field check after the loop
                // is unaffected.
                int count = 0;
                // Redraws until the column differs from every earlier pick, so the ball, coin and
                // skill item never share a cell.
                do
                {
                    if (start >= i)
                    {
                        start = 0;
                        count = 0;
                    }

                    if (pos[i] == pos[start])
                    {
                        pos[i] = UnityEngine.Random.Range(-3, 4);
                    }
                    else
                    {
                        count++;
                    }
                    start++;
                } while (count < i);
            }
        }

        int x = pos[0];
        GameObject item;

        //Spawn ball
        item = Instantiate(ball);
        item.transform.SetParent(item_group.transform);
        // Same cell formula as the enemy rows: x = column * 150, y = 600 + row * 150.
        item.transform.localPosition = new Vector2(x * 150, 600 + Y * 150);
        item.transform.localRotation = Quaternion.identity;
        item.transform.localScale = new Vector3(1, 1, 1);

        x = pos[1];

        //Spawn Coin
        item = Instantiate(coin);
        item.transform.SetParent(item_group.transform);
        item.transform.localPosition = new Vector2(x * 150, 600 + Y * 150);
        item.transform.localRotation = Quaternion.identity;
        item.transform.localScale = new Vector3(1, 1, 1);

        //Spawn item skill
        if (count == 3)
        {
            //3 - 7
            int ranItem = UnityEngine.Random.Range(3, 8);
            x = pos[2];
            // ranItem is 3 to 7, giving boom, bounce, horizontal laser, vertical laser or freeze
            // with equal chance.
            switch (ranItem)
            {
                case 3:
                    item = Instantiate(boomItem);
                    break;
                case 4:
                    item = Instantiate(bounceItem);
                    break;
                case 5:
                    item = Instantiate(laserItem_Horizontal);
                    break;
                case 6:
                    item = Instantiate(laserItem_Vertical);
                    break;
                case 7:
                    item = Instantiate(freezeTimeItem);
                    break;
                default:
                    item = Instantiate(boomItem);
                    break;
            }

            item.transform.SetParent(item_group.transform);
            item.transform.localPosition = new Vector2(x * 150, 600 + Y * 150);
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = new Vector3(1, 1, 1);
            count = 0;
        }
    }

    #region Save Load
    public void LoadGame_Continue_Group()
    {
        // Scans 56 saved cells, eight rows of seven, and rebuilds each non-zero one.
        for (int i = 0; i < 56; i++)
        {
            if (SaveGameController.instance.GetValue_Items(i) != 0)
            {
                LoadGame_Continue_SpawnItems(i);
            }
        }
    }

    public void LoadGame_Continue_SpawnItems(int _pos)
    {
        // Cell index to grid: Y = index / 7 - 3 and X = index % 7 - 3, so index 17 gives Y -1 and
        // X 0. Unlike randomPos, y has no 600 offset.
        int Y = ((int)(_pos / 7)) - 3;
        int X = _pos - ((Y + 3) * 7) - 3;

        GameObject item;

        // Saved codes 1 to 6 map to ball, coin, boom, bounce, horizontal laser and vertical laser.
        // Any other non-zero code becomes a boom item, and codes 4 and 6 also reset the call
        // counter.
        switch (SaveGameController.instance.GetValue_Items(_pos))
        {
            case 1: item = Instantiate(ball); break;
            case 2: item = Instantiate(coin); break;
            case 3: item = Instantiate(boomItem); break;
            case 4: item = Instantiate(bounceItem); count = 0; break;
            case 5: item = Instantiate(laserItem_Horizontal); break;
            case 6: item = Instantiate(laserItem_Vertical); count = 0; break;
            default: item = Instantiate(boomItem); break;
        }

        item.transform.SetParent(item_group.transform);
        item.transform.localPosition = new Vector2(X * 150, Y * 150);
        item.transform.localRotation = Quaternion.identity;
        item.transform.localScale = new Vector3(1, 1, 1);
    }
    #endregion

    #region Skill Effect
    public void FreezeSkillEffect()
    {
        StartCoroutine(IEnum_FreezeSkillEffect());
    }

    /// <summary>
    /// Runs on scaled time, so a pause lengthens the freeze. A second pickup during a freeze starts
    /// another coroutine, and the first one to end clears the flag.
    /// </summary>
    IEnumerator IEnum_FreezeSkillEffect()
    {
        isFreeze = true;
        yield return new WaitForSeconds(timeFreezeSkillEffect);
        isFreeze = false;
    }
    #endregion
}
