/*
 * Spawns pickups on a fixed schedule and keeps the list of live ones so that whole rows of items
 * can be raised together. GamePlayController2 calls CreateItem once per spawned row with that
 * row's first column position. A counter decides whether that row gets nothing, a coin or a boom
 * item. Row height and spacing come from the controller, which also pushes them in its Start, so
 * both sides end with the same values.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager2 : MonoBehaviour
{
    public static ItemManager2 instance;
    public Vector3 sizeOfEnemies;
    public List<Item2> items;
    public Transform groupItem;
    public GameObject[] prefabs;
    public float waveSpacing = 0.1f;
    private int count = 0;
    private void Awake()
    {
        MakeInstance();
    }
    private void Start()
    {
        sizeOfEnemies = GamePlayController2.instance.sizeOfEnemies;
        waveSpacing = GamePlayController2.instance.waveSpacing;
    }
    private void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    public void CreateItem(Vector3 _pos)
    {
        // Calls 1 to 3 spawn nothing, call 4 spawns prefabs[0], calls 5 to 8 spawn nothing, and
        // call 9 spawns prefabs[1] and resets. The pattern repeats every nine rows.
        count++;
        if (count == 4)
        {
            CreateItem_CreatePrefab(_pos, 0);
        }
       else if ( count >=9)
        {
            //boomItem
            CreateItem_CreatePrefab(_pos, 1);
            count = 0;
        }
    }
    private void CreateItem_CreatePrefab(Vector3 _pos,int _type)
    {
        GameObject prefab = prefabs[_type];
        GameObject go = Instantiate(prefab);
        Item2 item = go.GetComponent<Item2>();
        go.transform.SetParent(groupItem);
        go.transform.position = _pos;
        // Matches Enemy2.waveSpacing so that items and enemies rise the same distance per line.
        item.waveSpacing = sizeOfEnemies.y + waveSpacing;
        items.Add(item);
    }
    public void CallAllItemsUp2Line()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].CallUp2Line();
        }
    }
    public void CallAllItemsUp1Line()
    {
        for (int i = 0; i < items.Count; i++)
        {
            items[i].CallUp1Line();
        }
    }
}
