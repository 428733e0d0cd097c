using UnityEngine;

/// <summary>
/// The launched ball. Physics stays off until Player2 throws it. The "Shot" trigger resets it for
/// the next turn.
/// </summary>
public class Player2_Ball : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D mrigid;
    private Player2 player;
    private void Awake()
    {   
        mrigid = GetComponent<Rigidbody2D>();
        mrigid.simulated = false;
        player = GetComponentInParent<Player2>();
    }

    public AudioClip soundBounce;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        AudioSource.PlayClipAtPoint(soundBounce, Camera.main.transform.position);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The bottom catcher ends the turn. The ball goes back to the player with physics off and
        // zero velocity before the next wave starts.
        if (collision.CompareTag("Shot"))  // Vì cái Cube ởphía dưới có tag là shot nên để khi gọi được hàm trong script này thì gán tag cho nó là shot.
        {
            transform.position = player.transform.position; // lúc mới bắn ra
            mrigid.simulated = false;
            mrigid.velocity = Vector2.zero;
            player.isShot = false;
            GamePlayController2.instance.FinishCurrentWave();
        }
    }
}
