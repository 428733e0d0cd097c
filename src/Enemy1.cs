/*
 * A falling block with a hit counter. It rolls its life from difficulty values the spawner writes
 * into it, and shows that life as a number and a sprite. It loses life on ball collisions or
 * special triggers. Each frame it drifts down unless IBAC1 reports a freeze. Once life reaches
 * zero it reports a point to GamePlayController1, leaves an explosion and removes itself, while
 * touching the dead line ends the game instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;
using System;

public class Enemy1 : MonoBehaviour
{
    #region Resouce
    public Image image;
    public Text text;
    public Sprite sprite1, sprite2, sprite3, sprite4, sprite5, sprite6, sprite7;
    /// <summary>
    /// ChangeSprite indexes this array; its fixed-band branch reads indices 0 through 7.
    /// </summary>
    public Sprite[] sprites;
    public int idSprite;
    #endregion

    public int life = 1;
    public int rangeRandomMax = 5;
    public int rangeRandomMin = 2;
    public float speed = 30;
    public GameObject explosion;
    public AudioClip minuslife;
    public bool isDownY;
    public bool isResume;

    IBAC1 iBAC;
    // Start is called before the first frame update
    void Start()
    {
        iBAC = IBAC1.instance;

        // Draws life between rangeRandomMax / 2 (integer division, so 5 gives 2) and
        // rangeRandomMax. The spawner sets rangeRandomMax right after Instantiate, before Start
        // runs, so the roll uses the current difficulty.
        life = UnityEngine.Random.Range(rangeRandomMax, rangeRandomMax / 2);
        ChangeSprite();
    }

    // Update is called once per frame
    void Update()
    {
        // Checked before movement, so a block killed by a collision or trigger scores on its next
        // frame. Destroy takes effect at the end of that frame, so the point is added once.
        if (life <= 0)
        {
            GamePlayController1.instance.IncreaseScore();
            GameObject newExplosion = Instantiate(explosion, transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            Destroy(newExplosion, 2);
            Destroy(gameObject);
        }

        if (!iBAC.isFreeze)
        {
            // Moves down speed units per second in the parent's local space. When Time.timeScale
            // is 0, deltaTime is 0, so pausing stops it too.
            transform.localPosition -= new Vector3(0, Time.deltaTime) * speed;
        }
    }

    private void OnCollisionEnter2D(Collision2D target)
    {
        // A physical hit from a ball takes one life.
        if (target.gameObject.tag == "Clone")
        {
            life--;
            ChangeSprite();
            BeingAttackEffect();
            AudioSource.PlayClipAtPoint(minuslife, transform.position);
        }
    }

    private void OnTriggerEnter2D(Collider2D target)
    {
        if (target.tag == "DeadLine")
        {
            // Reaching the dead line ends the game without scoring this block.
            GamePlayController1.instance.Lose();
            Destroy(gameObject);
        }
        else if (target.tag == "CloneBoom")
        {
            // Boom and skill hits set life to zero, so the next Update scores and explodes the
            // block; laser hits below take one life.
            life = 0;
            ChangeSprite();
            BeingAttackEffect();
            AudioSource.PlayClipAtPoint(minuslife, transform.position);
        }
        else if (target.tag == "CloneLaser")
        {
            life--;
            ChangeSprite();
            BeingAttackEffect();
            AudioSource.PlayClipAtPoint(minuslife, transform.position);
        }
        else if (target.tag == "CloneSkill01")
        {
            life = 0;
            ChangeSprite();
            BeingAttackEffect();
            AudioSource.PlayClipAtPoint(minuslife, transform.position);
        }
    }

    private void BeingAttackEffect()
    {
        StartCoroutine(ienum_BeingAttackEffect());
    }

    private IEnumerator ienum_BeingAttackEffect()
    {
        // Tints the image with the colour parsed by hexToColor for 0.1 scaled seconds, then
        // returns it to white.
        image.color = hexToColor("C8C8C8FF");
        yield return new WaitForSeconds(0.1f);
        image.color = Color.white;
    }
    /// <summary>
    /// Strips 0x and # prefixes, then reads two hex digits each for red, green and blue. Alpha is
    /// read only when exactly eight digits remain, otherwise it is 255; for example #FF000080 gives
    /// 255, 0, 0, 128. Fewer than six digits makes Substring throw, and non-hex characters make
    /// byte.Parse throw.
    /// </summary>
    public static Color hexToColor(string hex)
    {
        hex = hex.Replace("0x", "");
        hex = hex.Replace("#", "");
        byte a = 255;
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        }
        return new Color32(r, g, b, a);
    }

    private void ChangeSprite()
    {
        text.text = life.ToString();

        // Above (sprites.Length - 1) * 10 + 5, which is 75 for 8 sprites, the sprite is picked
        // proportionally. With 8 sprites, max 100 and life 60, progress is 7 * 60 / 100 = 4.2,
        // giving index 4, and the ratio 0.6 gives white text. A life equal to the max maps to the
        // last sprite.
        if (rangeRandomMax > ((sprites.Length - 1) * 10) + 5)
        {
            if (((float)life / (float)rangeRandomMax) < 0.5f)
            {
                text.color = Color.black;
            }
            else
            {
                text.color = Color.white;
            }

            float progress = (float)(((float)sprites.Length - 1) * life) / (float)rangeRandomMax;
            idSprite = (int)progress;
            image.sprite = sprites[idSprite];
        }
        else
        {
            // Otherwise life is banded by tens: below 5 is sprite 0, 5 to 14 is sprite 1, and so
            // on up to 65 to 74 as sprite 7. A life of 75 or more matches no band and keeps the
            // current sprite and text colour.
            if (life < 5)
            {
                image.sprite = sprites[0];
                text.color = Color.black;
            }
            else if (life < 15)
            {
                image.sprite = sprites[1];
                text.color = Color.black;
            }
            else if (life < 25)
            {
                image.sprite = sprites[2];
                text.color = Color.black;
            }
            else if (life < 35)
            {
                image.sprite = sprites[3];
                text.color = Color.black;
            }
            else if (life < 45)
            {
                image.sprite = sprites[4];
                text.color = Color.white;
            }
            else if (life < 55)
            {
                image.sprite = sprites[5];
                text.color = Color.white;
            }
            else if (life < 65)
            {
                image.sprite = sprites[6];
                text.color = Color.white;
            }
            else if (life < 75)
            {
                image.sprite = sprites[7];
                text.color = Color.white;
            }
        }
    }
}
