/*
 * Moves a physics ball clone that is launched along the aiming direction, can be knocked upward by
 * bounce items, and can be sent back to the player. Movement_SetDirection reads
 * TrajectoryLine1.instance.direction and sets the rigidbody velocity. Movement_FollowPlayer zeroes
 * the velocity and raises a flag, and each frame Update then slides the transform toward the
 * player. When the clone arrives it adds itself to Player1.instance.listCloneBall. IsCollision
 * becomes true on the first contact with Ground or Enemy, and nothing in this class clears it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloneBall1 : MonoBehaviour
{
    public GameObject player;
    public Rigidbody2D mrigid;
    public Vector2 direction;


    public float speed = 15f;
    public bool IsCollision = false;

    /// <summary>
    /// Base speed captured in Awake so BounceEffect can restore it after its temporary boost.
    /// </summary>
    private float speedTemp;
    private bool isBackToPlayer = false;
    public float speedMoveBackToPlayer = .5f;
    void Awake()
    {
        speedTemp = speed;
        mrigid = GetComponent<Rigidbody2D>();
        mrigid.isKinematic = false;
    }
    void Start()
    {
        // Turns off contacts between any two colliders on layer 8. This is a global physics
        // setting, and each clone applies it again in Start.
        Physics2D.IgnoreLayerCollision(8, 8);
        player = Player1.instance.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        Movement();
    }
    public void Movement()
    {
        if (isBackToPlayer)
        {
            // The step is per frame, not per second. At 0.5 with timeScale 1 and 60 frames a
            // second, the clone covers 30 units a second.
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, 
                speedMoveBackToPlayer * Time.timeScale);
            // MoveTowards lands exactly on the target once it is within one step, so this test
            // ends the return trip.
            if (transform.position == player.transform.position)
            {
                isBackToPlayer = false;
                Player1.instance.listCloneBall.Add(this);
            }
        }
    }

    public void Movement_Stop()
    {
        mrigid.velocity = Vector2.zero;
    }
    public void Movement_SetDirection()
    {
            direction = TrajectoryLine1.instance.direction;
            mrigid.velocity = direction * speed;
    }
    public void Movement_FollowPlayer()
    {
        mrigid.velocity = Vector2.zero;
        isBackToPlayer = true;
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "BounceItem")
        {
            StartCoroutine(BounceEffect());
        }
    }
    IEnumerator BounceEffect()
    {
        // With base speed 15 the boost is 22.5 for 0.3 seconds. Since y is fixed at 5 and x is
        // drawn from -5 to 5, the heading stays within 45 degrees of straight up; x = 5 gives
        // about (0.707, 0.707).
        speed = speedTemp * 1.5f;
        float randomPosX = Random.Range(-5f, 5f);
        direction = new Vector2(randomPosX * 1f, 5f).normalized;
        mrigid.velocity = direction * speed;
        yield return new WaitForSeconds(.3f);
        // Keeps the current heading but rescales it to base speed. A zero velocity normalizes to
        // zero and stays stopped.
        speed = speedTemp;
        mrigid.velocity = mrigid.velocity.normalized * speed;
    }
    private void OnCollisionEnter2D(Collision2D target)
    {
        if (target.gameObject.tag == "Ground" || target.gameObject.tag == "Enemy")
        {
            if (!IsCollision)
            {
                IsCollision = true;
            }
        }
    }
}
