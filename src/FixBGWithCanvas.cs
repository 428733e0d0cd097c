using UnityEngine;

/// <summary>
/// This shows the tall background only for aspect ratios near 9:16, and the other background for
/// every other screen shape.
/// </summary>
public class FixBGWithCanvas : MonoBehaviour
{
    public GameObject BG916;
    public GameObject BG34;
    public float sizeBG;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The ratio is recomputed every frame, so rotating or resizing the screen switches the
        // background without a reload.
        sizeBG = (float)Screen.width / (float)Screen.height;

        // 9:16 gives 0.5625, which falls inside [0.55, 0.6), while 3:4 gives 0.75 and falls
        // outside it.
        if(sizeBG < 0.6 && sizeBG >= 0.55f)
        {
            BG34.SetActive(false);
            BG916.SetActive(true);
        }else
        {
            BG34.SetActive(true);
            BG916.SetActive(false);
        }
    }
}
