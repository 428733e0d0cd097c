/*
 * Spawns a set of clone balls at the player's position and keeps the unlaunched ones in
 * listCloneBall. While GamePlayController1 is not paused or lost, Update launches them one at a
 * time. Each launch takes the head of the list, gives it TrajectoryLine1's current direction,
 * drops it from the list and restarts a countdown. IncreaseAmountOfCloneBall adds more balls to
 * the same list, and they are launched in the same way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player1 : MonoBehaviour
{
    public static Player1 instance;
    public Rigidbody2D mrigid;

    public float limitAngle;
    public float waitTimeBetween2CloneBall = 0.2f;
    public float distance;
    public int numberClone = 5;

    public Text numberCloneText;
    public Vector3 insPos;
    public Vector2 startPos, endPos;
    public GameObject prefabCloneBall;
    public Transform cloneBallGroup;
    public List<CloneBall1> listCloneBall;

    GamePlayController1 gamePlayController;

    private float tempWaitTimeBetween2CloneBall;
    void MakeInstance()
    {
        if(instance == null)
        {
            instance = this;
        }
    }
    void Awake()
    {
        limitAngle = 10f;
        // The inspector spacing is copied here because the field itself is then used as a running
        // countdown and must be restored after each launch.
        tempWaitTimeBetween2CloneBall = waitTimeBetween2CloneBall;
        listCloneBall = new List<CloneBall1>();
        mrigid = GetComponent<Rigidbody2D>();
        MakeInstance();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Read in Start rather than Awake, after the controller's singleton is set; Update
        // dereferences it every frame.
        gamePlayController = GamePlayController1.instance;
        StartFirstCloneBall();
    }

    // Update is called once per frame
    void Update()
    {
        if (gamePlayController.isPauseLose == false)
        {
            ShotCloneBall();
        }
    }
    void StartFirstCloneBall()
    {
        for(int i=0; i<numberClone; i++)
        {

            GameObject cloneBall = Instantiate(prefabCloneBall, new Vector3(transform.position.x, transform.position.y, 90f), transform.rotation, cloneBallGroup.transform);
            listCloneBall.Add(cloneBall.GetComponent<CloneBall1>());
        }
    }
    void ShotCloneBall()
    {
        // The countdown keeps falling until it is below zero. With 0.2 it reaches zero after about
        // 0.2 s, and the next frame launches a ball. While the list is empty it stays negative, so
        // a newly added ball launches on the next frame.
        if (waitTimeBetween2CloneBall < 0.0f)
        {
            if (listCloneBall.Count > 0)
            {
                // The direction is assigned after Movement_SetDirection is called, and the ball is
                // removed from the list so it is not launched twice.
                listCloneBall[0].Movement_SetDirection();
                listCloneBall[0].direction = TrajectoryLine1.instance.direction;
                listCloneBall.Remove(listCloneBall[0]);
                waitTimeBetween2CloneBall = tempWaitTimeBetween2CloneBall;
            }
        }
        else
        {
            waitTimeBetween2CloneBall -= Time.deltaTime;
        }
    }
    /// <summary>
    /// numberClone counts every ball created, not just those still waiting, and the on-screen text
    /// shows that total.
    /// </summary>
    public void IncreaseAmountOfCloneBall()
    {
        GameObject cloneBall = Instantiate(prefabCloneBall, new Vector3(transform.position.x, transform.position.y, 90f), transform.rotation, cloneBallGroup.transform);
        listCloneBall.Add(cloneBall.GetComponent<CloneBall1>());
        numberClone++;
        numberCloneText.text = numberClone.ToString();
    }
}
