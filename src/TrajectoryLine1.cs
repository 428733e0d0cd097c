/*
 * Draws a dotted aiming line out from this object and turns mouse or touch drags into the shot
 * direction that Player1 reads when it launches balls. Start spawns amountOfBall dots and lays
 * them along an initial straight-up direction. While the game is not paused or lost and
 * GamePlayController1.Run is false, dragging rotates that direction. ReloadDotLine shows the dots
 * before the first index flagged in isHide and hides the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrajectoryLine1 : MonoBehaviour
{
    public static TrajectoryLine1 instance;
    public Camera cam;
    public Transform dot_parent;
    public GameObject dot_prefab;
    public List<Dot1> dots;
    public Vector3 InputPos, direction, directionInput, directionFirstTouch;//nhap vector
    public float angleOffSet;
    public int amountOfBall = 25;
    public int Index;
    public float RayCast_size;
    public bool isEnemy;
    public bool[] isHide;

    GamePlayController1 gamePlayController;
    void MakeInstance()
    {
        if(instance == null)
        {
            instance = this;
        }
    }
    void Awake()
    {
        cam = Camera.main;
        // Starts as the count of dots listed in the inspector; ReloadDotLine overwrites it later.
        Index = dots.Count;
        MakeInstance();

    }
    // Update is called once per frame
    void Update()
    {
        if (gamePlayController.isPauseLose == false)
        {
            mouseLine();
        }
    }
    void Start()
    {
        gamePlayController = GamePlayController1.instance;
        direction = new Vector3(0, 1f, 0).normalized;
        createDotLine();
        DrawDotLine();
    }
    void createDotLine()
    {
        for (int i = 0; i < amountOfBall; i++)
        {
            GameObject go = Instantiate(dot_prefab, transform.position, Quaternion.identity, dot_parent);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.GetComponent<Dot1>().Index = i;
            dots.Add(go.GetComponent<Dot1>());
            
        }
        // One hide flag per dot, including any dots already in the list before this loop added
        // more.
        isHide = new bool[dots.Count];
    }
    void DrawDotLine()
    {
        for(int i =0; i< dots.Count; i++)
        {
            // Dots are 0.6 units apart, starting one step out. With direction (0,1,0), dot 0 sits
            // at +0.6 y and dot 24 at +15.
            dots[i].worldPos = transform.position + direction * (i + 1) * 0.6f;
        }
    }
    /// <summary>
    /// Index becomes the first true entry in isHide. For example, {false, false, true, ...} gives
    /// 2, so dots 0 and 1 are shown and the rest are hidden; with no true entries every dot is
    /// shown. Needs isHide from createDotLine.
    /// </summary>
    public void ReloadDotLine()
    {
        int temp = 0;
        for(int i = 0; i < isHide.Length; i++)
        {
            if(isHide[i]==true)
            {
                Index = i;
                break;
            }
            temp++;
        }
        if(temp == isHide.Length)
        {
            Index = dots.Count;
        }
        for (int i = 0; i < Index; i++)
        {
            dots[i].SetStateImg(true);
        }
        for (int i = Index; i < dots.Count; i++)
        {
            dots[i].SetStateImg(false);
        }
    }
    void mouseLine()
    {
        if(gamePlayController.Run == false)
        {
            if (Input.GetMouseButtonDown(0))
            {
                InputPos = cam.ScreenToWorldPoint(Input.mousePosition);
                // On press, the signed angle between the current aim and the touch direction is
                // stored, so dragging rotates the aim relative to where the finger landed instead
                // of snapping to the finger.
                directionFirstTouch = Vector3.Scale((InputPos - transform.position), new Vector3(1, 1, 0)).normalized;
                angleOffSet = AngleBetweenVector2(direction, directionFirstTouch);
            }
            else if (Input.GetMouseButton(0))
            {
                InputPos = cam.ScreenToWorldPoint(Input.mousePosition);
                directionInput = Vector3.Scale((InputPos - transform.position), new Vector3(1, 1, 0)).normalized;
                // The drag is applied only if the rotated vector's y is above 0.1, which keeps the
                // aim pointing upward. Otherwise the offset is re-based on the current finger
                // position so later movement continues from there.
                if ((Quaternion.Euler(new Vector3(0f, 0f, angleOffSet)) * directionInput).normalized.y > 0.1f)
                {
                    direction = (Quaternion.Euler(new Vector3(0f, 0f, angleOffSet)) * directionInput).normalized;
                    DrawDotLine();
                }else
                {
                    InputPos = cam.ScreenToWorldPoint(Input.mousePosition);
                    directionFirstTouch = Vector3.Scale((InputPos - transform.position), new Vector3(1, 1, 0)).normalized;
                    angleOffSet = AngleBetweenVector2(direction, directionFirstTouch);
                }
            }
        }
    }
    float AngleBetweenVector2(Vector2 vec1, Vector2 vec2)
    {
        float sign = 1;
        // The sign comes only from the x comparison: with vec1 (0,1) and vec2 (1,0), Angle gives
        // 90 and the sign is +1, so the result is 90; with vec2 (-1,0) it is -90.
        sign = vec2.x < vec1.x ? -1 : 1;

        return Vector2.Angle(vec1, vec2) * sign;
    }
}
