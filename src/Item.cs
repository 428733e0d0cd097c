/*
 * Behaviour of one collectible item on the board: it moves down one row per turn and reacts when a
 * ball clone touches it. Each item compares GamePlayController.score_int with the turn it last
 * saw; when the score rises, it picks a target 150 units lower and slides there at 5 units per
 * frame. Touch effects depend on the object's tag: extra ball, coin, bomb effect, horizontal or
 * vertical laser beams, or bounce. Laser and bounce items stay for the rest of the turn and are
 * destroyed when the next turn starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Item : MonoBehaviour
{
    public AudioClip _Sound_Effect;
    public GameObject _PS_Effect;
    /// <summary>
    /// Set when a laser or bounce item is hit; the item remains for this turn and is destroyed at
    /// the next turn change.
    /// </summary>
    public bool isDestroyNextTurn;
    /// <summary>
    /// Target position of the current descent; GamePlayController.SaveGame turns it into the item's
    /// saved grid cell.
    /// </summary>
    public Vector3 vec_temp;
    public int Type;
    bool isDownY;
    int temp;
    Player player;
    RectTransform rectTransform;

    void Start()
    {
        player = Player.instance;
        rectTransform = GetComponent<RectTransform>();
        // Starting one below the current score makes the first Update count as a new turn, so a
        // spawned item immediately slides 150 units down; a row placed at y 600 ends at 450.
        temp = GamePlayController.instance.score_int - 1;
    }

    void Update()
    {
        downYEveryTurn();
    }

    void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "DestroyItem")
        {
            Destroy(gameObject);
        }

        if (this.gameObject.tag == "IncreaseBall")
        {
            if (target.tag == "Clone")
            {
                // Raises the count that GamePlayController saves as the ball amount.
                player.temp_numberclone++;
                AudioSource.PlayClipAtPoint(_Sound_Effect, transform.position);
                Destroy(this.gameObject);
            }
        }
        
        else if (this.gameObject.tag == "Coin")
        {
            if (target.tag == "Clone")
            {
                if (CoinController.instance != null)
                {
                    CoinController.instance.AddCoinToDevice(1);
                }
                if (GamePlayController.instance != null)
                {
                    GamePlayController.instance.ReloadCoinText();
                }
                AudioSource.PlayClipAtPoint(_Sound_Effect, transform.position);
                Destroy(this.gameObject);
            }
        }

        else if (this.gameObject.tag == "BoomItem")
        {

            if (target.tag == "Clone")
            {
                // The effect object is parented to IBAC's item group at this item's position.
                Instantiate(_PS_Effect, transform.position, Quaternion.identity, IBAC.instance.item_group);

                AudioSource.PlayClipAtPoint(_Sound_Effect, transform.position);
                Destroy(this.gameObject);
            }
        }
        else if (this.gameObject.tag == "LaserItem_Horizontal")
        {
            if (target.tag == "Clone")
            {

                //Create RightSide Laser
                GameObject clone = Instantiate(_PS_Effect);
                clone.transform.SetParent(IBAC.instance.item_group);
                clone.transform.localScale = new Vector3(1, 1, 1);
                // One beam starts at x 1000 and the other at -1000, both on this item's row;
                // direction 1 and -1 send them toward each other across the row.
                clone.transform.localPosition = new Vector3(1000, transform.localPosition.y, transform.localPosition.z);
                clone.transform.localRotation = Quaternion.identity;
                clone.GetComponent<LaserBeam_Horizontal>().direction = 1;

                //Creat LeftSide Laser
                GameObject clone2 = Instantiate(_PS_Effect);
                clone2.transform.SetParent(IBAC.instance.item_group);
                clone2.transform.localScale = new Vector3(1, 1, 1);
                clone2.transform.localPosition = new Vector3(-1000, transform.localPosition.y, transform.localPosition.z);
                clone2.transform.localRotation = Quaternion.identity;
                clone2.GetComponent<LaserBeam_Horizontal>().direction = -1;


                AudioSource.PlayClipAtPoint(_Sound_Effect, transform.position);
                // The item is not destroyed at once, so balls touching it again this turn fire
                // more beams.
                isDestroyNextTurn = true;

            }
        }

        else if (this.gameObject.tag == "LaserItem_Vertical")
        {
            if (target.tag == "Clone")
            {

                //Create Upper Laser
                GameObject clone = Instantiate(_PS_Effect);
                clone.transform.SetParent(IBAC.instance.item_group);
                clone.transform.localScale = new Vector3(1, 1, 1);
                // The two vertical beams start at y 1200 and -1200 in this item's column and
                // travel toward each other.
                clone.transform.localPosition = new Vector3(transform.localPosition.x, 1200, transform.localPosition.z);
                clone.transform.localRotation = Quaternion.identity;
                clone.GetComponent<LaserBeam_Vertical>().direction = 1;

                //Creat Down Laser
                GameObject clone2 = Instantiate(_PS_Effect);
                clone2.transform.SetParent(IBAC.instance.item_group);
                clone2.transform.localScale = new Vector3(1, 1, 1);
                clone2.transform.localPosition = new Vector3(transform.localPosition.x, -1200, transform.localPosition.z);
                clone2.transform.localRotation = Quaternion.identity;
                clone2.GetComponent<LaserBeam_Vertical>().direction = -1;


                AudioSource.PlayClipAtPoint(_Sound_Effect, transform.position);
                isDestroyNextTurn = true;

            }
        }

        else if (this.gameObject.tag == "BounceItem")
        {
            if (target.tag == "Clone")
            {
                AudioSource.PlayClipAtPoint(_Sound_Effect, transform.position);
                isDestroyNextTurn = true;
            }
        }

    }

    void downYEveryTurn()
    {
        // A higher score means a new turn has started since the last check.
        if (temp < GamePlayController.instance.score_int)
        {
            if (isDestroyNextTurn == true)
            {
                // Destroy takes effect at the end of the frame, so this item still sets its target
                // for this frame.
                Destroy(this.gameObject);
            }

            // During a slide, the new target is based on the previous target rather than the
            // current position, so two quick turns move the item exactly two rows: heading to 300,
            // it retargets to 150.
            vec_temp = new Vector3(rectTransform.localPosition.x, (isDownY ? vec_temp.y : rectTransform.localPosition.y) - 150, rectTransform.localPosition.z);
            isDownY = true;
            temp = GamePlayController.instance.score_int;

        }
        if (isDownY == true)
        {
            // Moves at most 5 units per frame, so one 150-unit row takes 30 frames.
            rectTransform.localPosition = Vector3.MoveTowards(rectTransform.localPosition, vec_temp, 5);

            // MoveTowards lands exactly on the target, so this equality check ends the slide.
            if (rectTransform.localPosition.y == vec_temp.y)
            {
                isDownY = false;
            }
        }


    }


}
