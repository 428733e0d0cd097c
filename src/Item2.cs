/*
 * A pickup that rides upward with the enemy rows. When the player ball enters its trigger, an item
 * tagged Coin plays its sound, adds a coin and removes itself. An item tagged BoomItem plays its
 * sound, shows an effect for 0.2 seconds and removes itself. Reaching DeadLine removes an item of
 * either kind. Every removal goes through DestroyItem so that ItemManager2's list stays in step
 * with the scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class Item2 : MonoBehaviour
{
    private bool isUpLine;
    private Vector3 TargetPos;
    private float speed = 0.1f;
    /// <summary>
    /// ItemManager2 overwrites this with enemy height plus gap, so items rise in step with enemy
    /// rows.
    /// </summary>
    public float waveSpacing = 1.5f;
    public GameObject prefabPS;
    public AudioClip soundItem;
    void Update()
    {
        UpLine();
    }
    private void UpLine()
    {
        if (isUpLine)
        {
            transform.position = Vector3.MoveTowards(transform.position, TargetPos, speed);
            // MoveTowards reaches the target exactly, so comparing only y ends the move.
            if (transform.position.y == TargetPos.y)
            {
                isUpLine = false;
            }
        }
    }
    public void CallUp2Line()
    {
        TargetPos = transform.position + new Vector3(0, waveSpacing, 0) * 2;
        isUpLine = true;
    }
    public void CallUp1Line()
    {
        TargetPos = transform.position + new Vector3(0, waveSpacing, 0);
        isUpLine = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            if (gameObject.CompareTag("Coin"))
            {
                AudioSource.PlayClipAtPoint(soundItem, Camera.main.transform.position);
                GamePlayController2.instance.IncreaseCoin();
                DestroyItem();
            }
            else if (gameObject.CompareTag("BoomItem"))
            {
                AudioSource.PlayClipAtPoint(soundItem, Camera.main.transform.position);
                GameObject effect = Instantiate(prefabPS,transform.position,transform.rotation);
                Destroy(effect, 0.2f);
                DestroyItem();
                
            }
            
        }
        // This is a separate check, not an else. DeadLine removal applies whatever the item's tag
        // is.
        if (collision.CompareTag("DeadLine"))
        {
            DestroyItem();
        }
    }
    private void DestroyItem()
    {
        // Removing from the list before destroying keeps CallAllItemsUp1Line and
        // CallAllItemsUp2Line from calling into a destroyed item.
        ItemManager2.instance.items.Remove(this);
        Destroy(gameObject);
    }
}
