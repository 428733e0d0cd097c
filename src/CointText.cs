using UnityEngine;
using UnityEngine.UI;

public class CointText : MonoBehaviour
{
    public Text cointext;

    void Awake()
    {
        cointext = gameObject.GetComponent<Text>();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Skips the refresh until an object named "CoinController" exists, so the label keeps its
        // old text while that object is absent.
        if (GameObject.Find("CoinController") != null)
            cointext.text = CoinController.instance.GetCoinFromDevice()+"";
    }
}
