/*
 * Spawns the collectible items for each new row, plus power-ups every third turn, and rebuilds
 * saved items when a game is continued. randomPos is called once per turn by GamePlayController
 * and places a ball pickup and a coin in two different columns at the top. On every third call it
 * adds one of four power-ups in a third distinct column. LoadGame_Continue_Group reads the 56
 * saved grid cells and recreates each stored item at its cell position.
 */
using UnityEngine;

public class IBAC : MonoBehaviour
{
    public static IBAC instance;
    public Transform item_group;
    public GameObject ball;
    public GameObject coin;
    public GameObject boomItem;
    public GameObject bounceItem;
    public GameObject laserItem_Horizontal;
    public GameObject laserItem_Vertical;
    /// <summary>
    /// Counts turns since the last power-up; randomPos adds one per call and resets it after the
    /// third.
    /// </summary>
    int count;
    int[] pos;

    void Start()
    {
        MakeInstance();
    }

    void MakeInstance()
    {
        if (instance == null)
            instance = this;
    }

    public void randomPos()
    {
        count++;

        // The third call in a cycle needs three distinct columns, one for the power-up; other
        // calls need two.
        if (count == 3)
            pos = new int[3];
        else
            pos = new int[2];
        for (int i = 0; i < pos.Length; i++)
        {
            pos[i] = Random.Range(-3, 4);
            if (i > 0)
            {
                // Repeats full scans of the earlier picks until one pass finds no match, so the
                // item columns never repeat within a row.
                int a = 0, check = 0;
                do
                {
                    if (a >= i)
                    {
                        a = 0;
                        check = 0;
                    }
                    if (pos[i] == pos[a])
                    {
                        pos[i] = Random.Range(-3, 4);
                    }
                    else
                    {
                        check++;
                    }
                    a++;
                }
                while (check < i);
            }
        }

        //for First Item Ball
        int posX = pos[0];
        GameObject clone = Instantiate(ball);
        clone.transform.SetParent(item_group.transform);
        // Columns are 150 units apart, and the row starts at y 600, the same height
        // GamePlayController uses for new blocks.
        clone.transform.localPosition = new Vector2(posX * 150, 600);
        clone.transform.localRotation = Quaternion.identity;
        clone.transform.localScale = new Vector3(1, 1, 1);
        clone.GetComponent<Item>().Type = 1;

        //for second Item Coin
        posX = pos[1];
        clone = Instantiate(coin);
        clone.transform.SetParent(item_group.transform);
        clone.transform.localPosition = new Vector2(posX * 150, 600);
        clone.transform.localRotation = Quaternion.identity;
        clone.transform.localScale = new Vector3(1, 1, 1);
        clone.GetComponent<Item>().Type = 2;

        if (count == 3)
        {
            // The exclusive upper bound gives 3 to 6, an equal chance of bomb, bounce, horizontal
            // laser or vertical laser.
            int Item3 = Random.Range(3, 7);
            posX = pos[2];

            switch (Item3)
            {
                case 3:
                    clone = Instantiate(boomItem);
                    clone.GetComponent<Item>().Type = 3;
                    break;
                case 4:
                    clone = Instantiate(bounceItem);
                    clone.GetComponent<Item>().Type = 4;
                    break;
                case 5:
                    clone = Instantiate(laserItem_Horizontal);
                    clone.GetComponent<Item>().Type = 5;
                    break;
                case 6:
                    clone = Instantiate(laserItem_Vertical);
                    clone.GetComponent<Item>().Type = 6;
                    break;
                default:
                    clone = Instantiate(boomItem);
                    clone.GetComponent<Item>().Type = 3;
                    break;
            }

            clone.transform.SetParent(item_group.transform);
            clone.transform.localPosition = new Vector2(posX * 150, 600);
            clone.transform.localRotation = Quaternion.identity;
            clone.transform.localScale = new Vector3(1, 1, 1);
            // Restarts the cycle, so the next power-up comes on the third call after this one.
            count = 0;
        }

    }

    public void LoadGame_Continue_Group()
    {
        // Scans 56 cells, eight rows of seven columns, as written by GamePlayController.SaveGame.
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

        // Uses the same cell decoding as the block loader: cell 8 gives y = 1-3 = -2 and x = 8-7-3
        // = -2, so position (-300, -300).
        int y = (_pos / 7) - 3;
        int x = _pos - ((y + 3) * 7) - 3;
        GameObject clone;

        switch (SaveGameController.instance.GetValue_Items(_pos))
        {
            case 1:
                clone = Instantiate(ball);
                clone.GetComponent<Item>().Type = 1;
                break;
            case 2:
                clone = Instantiate(coin);
                clone.GetComponent<Item>().Type = 2;
                break;
            case 3:
                clone = Instantiate(boomItem);
                clone.GetComponent<Item>().Type = 3;
                break;
            case 4:
                clone = Instantiate(bounceItem);
                clone.GetComponent<Item>().Type = 4;
                // Restoring a bounce or vertical laser item resets count, so the next power-up
                // appears on the third turn after loading.
                count = 0;
                break;
            case 5:
                clone = Instantiate(laserItem_Horizontal);
                clone.GetComponent<Item>().Type = 5;
                break;
            case 6:
                clone = Instantiate(laserItem_Vertical);
                clone.GetComponent<Item>().Type = 6;
                count = 0;
                break;
            default:
                clone = Instantiate(boomItem);
                clone.GetComponent<Item>().Type = 2;
                break;
        }

        clone.transform.SetParent(item_group.transform);
        clone.transform.localPosition = new Vector2(x * 150, y * 150);
        clone.transform.localRotation = Quaternion.identity;
        clone.transform.localScale = new Vector3(1, 1, 1);
    }


}
