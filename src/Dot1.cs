/*
 * One dot of the aiming line. Each frame it moves to worldPos, mirrored back inside the left,
 * right and top limits. It also reports whether it overlaps layer mask 512 by setting its own slot
 * in TrajectoryLine1.instance.isHide, so Index must be a valid slot there.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dot1 : MonoBehaviour
{
    private CircleCollider2D col;
    public Image img;
    public Transform canvas;
    public Vector3 worldPos;
    public int Index;

    private float limitPosX = 4.875f;
    private float limitPosY = 6.140625f;
    
    private void Awake()
    {
        col = GetComponent<CircleCollider2D>();
        img = GetComponentInChildren<Image>();
    }
    void Start()
    {
        img.transform.localScale = new Vector3(.5f, .5f, .5f);
        canvas = GameObject.FindWithTag("Canvas").transform;
    }
    void Update()
    {
        if (worldPos.x <= -limitPosX)
        {
            // Mirrors past the left edge: worldPos.x -5.5 gives -4.875 + 0.625 = -4.25. Only one
            // axis is mirrored, and the x checks win over the top check.
            transform.position = new Vector3(-limitPosX - (worldPos.x + limitPosX), worldPos.y, 90);
        }
        else if (worldPos.x >= limitPosX)
        {
            transform.position = new Vector3(limitPosX - (worldPos.x - limitPosX), worldPos.y, 90);
        }
        else if (worldPos.y >= limitPosY)
        {
            transform.position = new Vector3(worldPos.x, limitPosY - (worldPos.y - limitPosY), 90);
        }
        else
        {
            transform.position = worldPos;
        }

        // 512 is a layer bitmask, not a layer number. ReloadDotLine runs every frame on both
        // branches.
        if (col.IsTouchingLayers(512))
        {
            TrajectoryLine1.instance.isHide[Index] = true;
            TrajectoryLine1.instance.ReloadDotLine();
        }
        else
        {
            TrajectoryLine1.instance.isHide[Index] = false;
            TrajectoryLine1.instance.ReloadDotLine();
        }
    }
    public void SetStateImg(bool _bool)
    {
        img.enabled = _bool;
    }
}
