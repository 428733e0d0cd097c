/*
 * Each frame, places one trajectory marker at worldPos, mirroring any point past the left, right
 * or top bound back inside. It also tells the shared TrajectoryLine whether its collider touches
 * layer mask 512, so the line can hide it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dot : MonoBehaviour
{
    public Image img;
    CircleCollider2D col;
    public Transform canvas;
    public Vector3 worldPos;
    public Vector3 localScale;

    public int Index;
    float limitPosX = 15.875f; // vách Left
    float limitPosY = 15.140625f; // vách Top



    // Start is called before the first frame update
    void Start()
    {
        col = GetComponent<CircleCollider2D>();

        img = GetComponentInChildren<Image>();

        canvas = GameObject.FindWithTag("Canvas").transform;

        worldPos = transform.position;

    }

    // Update is called once per frame
    void Update()
    {
        if (worldPos.x <= -limitPosX) // chạm vách L
        {
            // Mirror across the left bound: x = -17 gives -15.875 - (-1.125) = -14.75. Each
            // mirrored case forces z to 90, while the last branch keeps worldPos.z.
            transform.position = new Vector3(-limitPosX - (worldPos.x + limitPosX), worldPos.y, 90f);
        }
        else if (worldPos.x >= limitPosX) // chạm vách R
        {
            transform.position = new Vector3(limitPosX - (worldPos.x - limitPosX), worldPos.y, 90f);
        }
        else if (worldPos.y >= limitPosY) // chạm vách T
        {
            transform.position = new Vector3(worldPos.x, limitPosY - (worldPos.y - limitPosY), 90f);
        }
        else
        {
            transform.position = worldPos;
        }

        if (localScale.x <= 0.5f)
        {
            img.transform.localScale = localScale;
        }


        // Index must be a valid slot in isHide, and ReloadDotLine runs every frame whichever way
        // the flag goes.
        if (col.IsTouchingLayers(512))
        {
            TrajectoryLine.instance.isHide[Index] = true;
            TrajectoryLine.instance.ReloadDotLine();
        }
        else
        {
            TrajectoryLine.instance.isHide[Index] = false;
            TrajectoryLine.instance.ReloadDotLine();
        }
    }

    public void SetStateImg(bool _bool)
    {
        img.enabled = _bool;
    }
}
