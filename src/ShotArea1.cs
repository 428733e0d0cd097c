/*
 * Trigger zone that sends returning clone balls home: a Clone-tagged collider whose CloneBall1 has
 * IsCollision set is switched to follow the player, and others pass through. Start caches the
 * player and its starting position.
 */
using UnityEngine;

public class ShotArea1 : MonoBehaviour
{
    public static ShotArea1 instance;
    public Player1 player;
    public Vector3 tempPos;
    public Vector3 temp;
    // Start is called before the first frame update
    void Start()
    {
        // Player1.instance is set in Player1's Awake, so it is available here in Start.
        player = Player1.instance;
        tempPos = player.transform.position;
        temp = tempPos;
        MakeInstance();
    }

    void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Clone")
        {
            CloneBall1 tempCloneBall = target.GetComponent<CloneBall1>();
            if(tempCloneBall.IsCollision == true)
            {
                tempCloneBall.Movement_FollowPlayer();
            }
        }
    }
}
