/*
 * A block enemy whose hit points show as text and as a sprite chosen from life. After spawning,
 * the wave controller sets life, maxLife and waveSpacing, then calls CallUp1Line or CallUp2Line.
 * Update then raises the block by one or two spacings at speed units per frame. A hit from the
 * player ball removes one life and a CloneBoom trigger removes all of it. At zero the block adds
 * score, spawns a one-second effect, leaves GamePlayController2.enemies and is destroyed. Touching
 * DeadLine ends the game.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Enemy2 : MonoBehaviour
{
    public bool isUpLine;
    public Vector3 TargetPos;
    public Vector3 sizeEnemies;
    public TextMeshPro textLife;
    public int life;
    public int maxLife;
    public float waveSpacing = 1.5f;
    public float speed = 0.1f;
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;
    public GameObject PrefabEffect;
    public int idSprite;
    private AudioClip soundCollision;
    void Start()
    {
        ChangeSprite();
    }
    public void CallUp2Line()
    {
        // The target is measured from the current position. A call made while the block is still
        // rising adds to wherever it is now.
        TargetPos = transform.position + new Vector3(0, waveSpacing, 0) * 2;
        isUpLine = true;
    }
    public void CallUp1Line()
    {
        TargetPos = transform.position + new Vector3(0, waveSpacing, 0);
        isUpLine = true;
    }
    void Update()
    {
        UpLine();
    }
    private void UpLine()
    {
        if (isUpLine)
        {
            transform.position = Vector3.MoveTowards(transform.position, TargetPos, speed);
            // Only y is compared, which is enough because the move is purely vertical.
            if (transform.position.y == TargetPos.y)
            {
                isUpLine = false;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.gameObject.CompareTag("Player"))
        {
            life--;
            minusLife();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("CloneBoom"))
        {
            life = 0;
            minusLife();
        }
        else if (collision.CompareTag("DeadLine"))
        {
            GamePlayController2.instance.Lose();
        }
        
    }
    /// <summary>
    /// The text and sprite refresh before the death check, so the final 0 is written even though
    /// the object is then destroyed.
    /// </summary>
    private void minusLife()
    {
        ChangeSprite();
        if (life < 1)
        {
            GamePlayController2.instance.IncreaseScore();
            GameObject effect = Instantiate(PrefabEffect, transform.position, transform.rotation);
            Destroy(effect, 1f);
            // Removes itself from the controller list before destroying, so wave checks never read
            // a destroyed enemy.
            GamePlayController2.instance.enemies.Remove(this);
            Destroy(gameObject);
            
        }
    }
    public int GetLife()
    {
        return life;
    }
    public void SetLife(int _life)
    {
        life = _life;
    }
    private void ChangeSprite()
    {
        textLife.text = life.ToString();
        if (life > 0)
        {
            if (maxLife > sprites.Length)
            {
                // The division is done in ints and then stored as a float. For example, 4 sprites,
                // life 3 and maxLife 5 gives 12/5 = 2. Life equal to maxLife gives 4, which is held
                // at the last sprite.
                float lifeIndex = (sprites.Length * life) / maxLife;
                idSprite = Mathf.Min((int)(lifeIndex), sprites.Length - 1);
                spriteRenderer.sprite = sprites[idSprite];
            }
            else
            {
                // With no more life levels than sprites, life 1 maps to the first sprite. This
                // needs life to be at most sprites.Length. At life 0 or below only the text
                // changes.
                spriteRenderer.sprite = sprites[life-1];
            }
            
        }
    }
   
}
