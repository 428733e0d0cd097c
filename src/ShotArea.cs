using UnityEngine;

/// <summary>
/// Trigger along the bottom of GamePlay that catches the balls. The first ball back this turn moves
/// the Player to its x; every ball is stopped, parked at the Player and counted back.
/// </summary>
public class ShotArea : MonoBehaviour
{
    public static ShotArea instance;
    public bool firstClone;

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

    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "Clone")
        {
            Transform player = Player.instance.transform;
            // GamePlayController clears firstClone when a turn starts.
            if (!firstClone)
            {
                firstClone = true;
                player.position = new Vector3(target.transform.position.x, player.position.y, player.position.z);
            }
            target.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            target.transform.position = player.position;
            Player.instance.CloneBack();
        }
    }
}
