using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GamePlay's dotted aim line. While the pointer is held and no shot is under way it aims from here
/// toward the pointer and shows the dots; otherwise the dots are drawn at scale 0.
/// </summary>
public class TrajectoryLine : MonoBehaviour
{
    public static TrajectoryLine instance;
    public Camera cam;
    public Transform dot_parent;
    public GameObject dot_prefab;
    public List<Dot> dots;
    public Vector3 InputPos, direction, directionInput;
    public int amountOfBall = 25;
    public float dotSpacing = 1.9f;
    public int Index;
    public bool[] isHide;

    void MakeInstance()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    void Awake()
    {
        cam = Camera.main;
        Index = dots.Count;
        MakeInstance();
    }

    void Start()
    {
        // The aim starts straight up.
        direction = new Vector3(0, 1f, 0);
        for (int i = 0; i < amountOfBall; i++)
        {
            GameObject go = Instantiate(dot_prefab, transform.position, Quaternion.identity, dot_parent);
            go.GetComponent<Dot>().Index = i;
            dots.Add(go.GetComponent<Dot>());
        }
        isHide = new bool[dots.Count];
    }

    // Update is called once per frame
    void Update()
    {
        if (GamePlayController.instance.Run == false && GamePlayController.instance.isPauseLose == false && Input.GetMouseButton(0))
        {
            InputPos = cam.ScreenToWorldPoint(Input.mousePosition);
            directionInput = Vector3.Scale(InputPos - transform.position, new Vector3(1, 1, 0)).normalized;
            // As in TrajectoryLine1, the aim is kept above a y of 0.1, so balls never go sideways or down.
            if (directionInput.y > 0.1f)
            {
                direction = directionInput;
            }
            DrawDotLine(new Vector3(.5f, .5f, .5f));
        }
        else
        {
            DrawDotLine(Vector3.zero);
        }
    }

    void DrawDotLine(Vector3 scale)
    {
        for (int i = 0; i < dots.Count; i++)
        {
            // Dot mirrors the points that pass a wall.
            dots[i].worldPos = transform.position + direction * (i + 1) * dotSpacing;
            dots[i].localScale = scale;
        }
    }

    /// <summary>
    /// Shows every dot before the first hidden one and hides the rest.
    /// </summary>
    public void ReloadDotLine()
    {
        Index = System.Array.IndexOf(isHide, true);
        if (Index < 0)
        {
            Index = dots.Count;
        }
        for (int i = 0; i < dots.Count; i++)
        {
            dots[i].SetStateImg(i < Index);
        }
    }
}
