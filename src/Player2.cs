/*
 * Handles aiming and shooting the player ball. TouchDown starts a drag. While the mouse button is
 * held, Update computes a launch velocity from the ball toward the pointer and lays the child dots
 * along the predicted arc. TouchUp, ignored while lost, paused or with a ball already in flight,
 * enables the ball's physics and applies that velocity as an impulse. isShot stays true until
 * Player2_Ball hits the Shot trigger, resets the ball and calls FinishCurrentWave.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player2 : MonoBehaviour
{
    private GamePlayController2 gamePlayController;
    public Player2_Ball ball;
    public Camera cam;
    public Vector2 direction, velocity;
    public bool isTouch=false;
    public bool isShot = false;
    //Những cái dot trên đường đi
    public Transform dotParent;
    public List<Transform> dot;
    public Vector2[] plot;
    /// <summary>
    /// Last aim angle in degrees. It is written by the trajectory code and not read in this class.
    /// </summary>
    public float watchAngle;
    public float velocMagnitude;
    public float power = 1f;
    void Awake()
    {
        ball = GetComponentInChildren<Player2_Ball>();
        cam = Camera.main;
        getChildOfDot();
    }
    private void Start()
    {
        gamePlayController = GamePlayController2.instance;
    }
    private void getChildOfDot()
    {
        // The result includes dotParent itself, which is skipped. Child order sets which dot shows
        // which time step.
        Transform[] dotArr = dotParent.GetComponentsInChildren<Transform>();
        foreach (Transform transform in dotArr)
        {
            if (transform != dotParent)
            {
                dot.Add(transform);
            }
        }
    }

    void Update()
    {
        Drag();
    }
    public void TouchDown()
    {
        isTouch = true;
    }
    public void TouchUp()
    {
        if (!gamePlayController.isLose && !gamePlayController.isPause)
        {
            if (!isShot)
            {
                isTouch = false;
                isShot = true;
                throwBall();
            }
        }
            
    }
    private void Drag()
    {
        if (isTouch)
        {
            if (!gamePlayController.isLose && !gamePlayController.isPause)
            {
                if (!isShot)
                {
                    if (Input.GetMouseButton(0))
                    {
                        GetVelocity();
                        // An impulse changes velocity by impulse divided by mass, so the dots are
                        // drawn from the velocity the ball will actually get.
                        SetTrajectoryPoints(transform.position, velocity / ball.mrigid.mass);
                    }
                }
            }
        }
            
    }
    private void throwBall()
    {
        // Player2_Ball turns simulation off in Awake and again on return, so it must be enabled
        // before the impulse can act.
        ball.mrigid.simulated = true; // bật động frigid của ball
        GetVelocity();
        ball.mrigid.AddForce(velocity, ForceMode2D.Impulse);
    }
    private void GetVelocity()
    {
        Vector3 v3Start = ball.transform.position;
        Vector3 v3End = Camera.main.ScreenToWorldPoint(Input.mousePosition);//lấy vị trí chuột trong game
        velocity = new Vector2(v3End.x, v3End.y) - new Vector2(v3Start.x, v3Start.y); //tính vector giữa 2 điểm
        
        // This stores the raw drag length before any clamp.
        velocMagnitude = velocity.magnitude;
        
        // With power 1, dragging 3 units right gives (3,0), which clamps to (1,0) and then becomes
        // (1,1) after the lift. A 0.5 drag gives (0.5,1). Every shot therefore has an upward part
        // of at least power.
        if (velocity.magnitude > power)
        {
            velocity = velocity.normalized * power;
        }
        velocity += Vector2.up * power;
    }

    private void SetTrajectoryPoints(Vector3 pStartPosition, Vector3 pVelocity)
    {
        float angle = Mathf.Rad2Deg * (Mathf.Atan2(pVelocity.y, pVelocity.x));
        watchAngle = angle;
        float fTime = 0;
        // Time starts at 0.1, so the first dot sits one step ahead of the ball, and dot i shows
        // the position at 0.1 times (i + 1) seconds.
        fTime += 0.1f; //Time
        for (int i = 0; i < dot.Count; i++)
        {
            //x=V*cosThita*time
            float dx = pVelocity.magnitude * fTime * Mathf.Cos(angle*Mathf.Deg2Rad);
            //y=V*sinThita*time - 9.8t^2/2
            float dy = pVelocity.magnitude * fTime * Mathf.Sin((angle * Mathf.Deg2Rad)) - Physics2D.gravity.magnitude * ball.mrigid.gravityScale * fTime * fTime / 2.0f; 
            Vector3 pos = new Vector3(pStartPosition.x + dx, pStartPosition.y + dy, 2);
            dot[i].transform.position = pos;
            dot[i].GetComponent<Renderer>().enabled = true;
            // Tilts each dot to the angle of (vx, vy - g*t), with g taken from 3D Physics.gravity.
            dot[i].transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(pVelocity.y - (Physics.gravity.magnitude) * fTime, pVelocity.x) * 180 / Mathf.PI);
            fTime += 0.1f;
        }
    }
    // TEST
    private void TestGetVelocity()
    {
        Vector3 v3Start = ball.transform.position;
        Vector3 v3End = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        float force = 1;
        float dirX = (v3End.x - v3Start.x) / force;
        float dirY = (v3End.y - v3Start.y) / force - Physics2D.gravity.magnitude * 0.1f * ball.mrigid.gravityScale *force;
        velocity = new Vector2(dirX,dirY); 
    }
    private void TestSetTrajectoryPoints(Vector3 pStartPosition, Vector3 pVelocity)
    {
        float speed = pVelocity.magnitude;
        float angle = Mathf.Rad2Deg * (Mathf.Atan2(pVelocity.y, pVelocity.x));
        watchAngle = angle;
        float fTime = 0;
        fTime += 0.1f;
        for (int i = 0; i < dot.Count; i++)
        {
            float dx = speed * fTime * Mathf.Cos(angle * Mathf.Deg2Rad);
            float dy = speed * fTime * Mathf.Sin((angle * Mathf.Deg2Rad)) - Physics2D.gravity.magnitude * ball.mrigid.gravityScale * fTime * fTime / 2.0f;
            Vector3 pos = new Vector3(pStartPosition.x + dx, pStartPosition.y + dy, 2);
            dot[i].transform.position = pos;
            dot[i].GetComponent<Renderer>().enabled = true;
            dot[i].transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(pVelocity.y - (Physics.gravity.magnitude) * fTime, pVelocity.x) * 180 / Mathf.PI);
            fTime += 0.1f;
        }
    }
}
