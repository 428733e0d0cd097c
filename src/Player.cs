using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GamePlay's shooter. Releasing the pointer after aiming fires the turn's balls one after another
/// along the aim; when ShotArea has counted every ball back, the next turn starts.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player instance;
    public bool startNextTurn;
    /// <summary>
    /// Balls fired this turn; temp_numberclone collects the IncreaseBall pickups and takes over at
    /// the next turn.
    /// </summary>
    public int numberClone = 1;
    public int temp_numberclone = 1;
    public float speed = 40f;
    public float waitTimeBetween2CloneBall = 0.1f;
    public GameObject prefabCloneBall;
    public Transform cloneBallGroup;
    public List<Rigidbody2D> listCloneBall;

    int countCloneBack;

    void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Awake()
    {
        MakeInstance();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonUp(0) && GamePlayController.instance.Run == false && GamePlayController.instance.isPauseLose == false)
        {
            GamePlayController.instance.Run = true;
            StartCoroutine(ShotCloneBall());
        }
    }

    IEnumerator ShotCloneBall()
    {
        countCloneBack = 0;
        Vector2 direction = TrajectoryLine.instance.direction;
        for (int i = 0; i < numberClone; i++)
        {
            // Balls parked from earlier turns are fired again; only the ones won since are made.
            if (i == listCloneBall.Count)
            {
                GameObject cloneBall = Instantiate(prefabCloneBall, transform.position, Quaternion.identity, cloneBallGroup);
                listCloneBall.Add(cloneBall.GetComponent<Rigidbody2D>());
            }
            listCloneBall[i].velocity = direction * speed;
            yield return new WaitForSeconds(waitTimeBetween2CloneBall);
        }
    }

    /// <summary>
    /// ShotArea reports each ball that is back; the last one starts the next turn.
    /// </summary>
    public void CloneBack()
    {
        countCloneBack++;
        if (countCloneBack == numberClone)
        {
            numberClone = temp_numberclone;
            startNextTurn = true;
        }
    }
}
