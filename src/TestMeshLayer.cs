using UnityEngine;

/// <summary>
/// Forces this renderer into the "Player" sorting layer at order 4.
/// </summary>
public class TestMeshLayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Renderer>().sortingLayerName = "Player";
        GetComponent<Renderer>().sortingOrder = 4;
    }
}
