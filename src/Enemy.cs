/*
 * Runs one numbered block: it takes a random life from the range held by GamePlayController and
 * shows it as text and as a sprite chosen by ChangeSprite. Hits from tagged colliders count that
 * life down. Each time the controller's score_int rises above the value the block last saw, Update
 * slides the block 150 units down at 5 units per frame and, on landing, re-enables the first skill
 * button. When life reaches zero, the next Update spawns an explosion and destroys the block,
 * while the DeadLine trigger ends the game through Lose instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Image that shows the life sprite; ChangeSprite writes it, while the hit flash tints the
    /// Image on this GameObject.
    /// </summary>
    public Image image;
    /// <summary>
    /// Hit points shown on the block; the value 1 is replaced in Start unless isResume is set, and
    /// zero or below destroys the block on the next Update.
    /// </summary>
    public int life = 1;
    RectTransform rectTransform;
    /// <summary>
    /// Last score_int this block has moved for; Update compares it with the controller's score to
    /// learn that a new step is due.
    /// </summary>
    public int temp;
    public int Type;
    /// <summary>
    /// Label that shows life; Update rewrites it every frame.
    /// </summary>
    public Text text;
    public Sprite sprite1;
    public Sprite sprite2;
    public Sprite sprite3;
    public Sprite sprite4;
    public Sprite sprite5;
    public Sprite sprite6;
    public Sprite sprite7;
    public GameObject explosion;
    public AudioClip minuslife;

    /// <summary>
    /// Bounds passed to Random.Range for life; Start overwrites both from GamePlayController for a
    /// block whose isResume is false, so for such a block these values are not used.
    /// </summary>
    public int rangeRandomMax = 5;
    public int rangeRandomMin = 2;

    /// <summary>
    /// Target local position of the current downward step; it is read only while isDownY is true.
    /// </summary>
    public Vector3 vec_temp;
    /// <summary>
    /// True while the block is sliding toward vec_temp; cleared once the y position equals the
    /// target.
    /// </summary>
    public bool isDownY;
    /// <summary>
    /// When true, Start keeps the current life and range fields and only sets up the RectTransform,
    /// temp and the sprite.
    /// </summary>
    public bool isResume;
    // Start is called before the first frame update
    void Start()
    {
        // Both branches set temp one below the current score, so the first Update already sees
        // temp < score_int and starts a step: with score_int 5, temp becomes 4 and the block moves
        // down at once.
        if (isResume == false)
        {
            rectTransform = GetComponent<RectTransform>();
            temp = GamePlayController.instance.score_int - 1;
            rangeRandomMin = GamePlayController.instance.rangeRandomMin;
            rangeRandomMax = GamePlayController.instance.rangeRandomMax;

            // The int overload of Random.Range excludes the upper bound, so min 2 and max 5 yield
            // 2, 3 or 4; ChangeSprite follows so the sprite matches the rolled value.
            life = Random.Range(rangeRandomMin, rangeRandomMax);
            ChangeSprite();
        }
        else
        {
            rectTransform = GetComponent<RectTransform>();
            temp = GamePlayController.instance.score_int - 1;
            ChangeSprite();

        }
        
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame, so damage applied in collision callbacks shows on the next frame
        // without extra calls.
        text.text = life.ToString();
        if (life <= 0)
        {
            // Destroy is deferred to the end of the frame, so the step code below still runs this
            // frame; the explosion object removes itself after 2 seconds.
            GameObject _explosion = Instantiate(explosion, transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
            Destroy(_explosion, 2f);
            Destroy(gameObject);
        }

        // If score_int jumps by two or more between frames, temp is set straight to the new score,
        // so the block takes a single 150-unit step, not one per point.
        if (temp < GamePlayController.instance.score_int)
        {
            // A step that starts while the last one is under way goes on from that one's target,
            // so the block always lands on the 150-unit grid.
            vec_temp = new Vector3(rectTransform.localPosition.x, (isDownY ? vec_temp.y : rectTransform.localPosition.y) - 150f, rectTransform.localPosition.z);
            isDownY = true;
            temp = GamePlayController.instance.score_int;
        }

        if(isDownY)
        {
            // MoveTowards advances at most 5 units per call and is not scaled by frame time, so a
            // 150-unit step takes 30 frames; it returns the target itself on the last move, which
            // lets the exact equality test below succeed.
            rectTransform.localPosition = Vector3.MoveTowards(rectTransform.localPosition, vec_temp, 5f);

            if(rectTransform.localPosition.y == vec_temp.y)
            {
                // Any block that completes a step re-enables the skill button; with several blocks
                // moving, the first one to land does it.
                Skill.instance.btn_Skill01.GetComponent<Button>().interactable = true;
                isDownY = false;
            }
        }
    }

    /// <summary>
    /// Physical hits from objects tagged Clone take one point of life; sprite, flash and sound
    /// update at once, while removal waits for Update.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D target)
    {
      
        if(target.gameObject.tag == "Clone")
        {
            life -= 1;
            ChangeSprite();
            BeingAttackEffect();
            AudioSource.PlayClipAtPoint(minuslife, transform.position);
        }
    }

    /// <summary>
    /// Trigger contacts are told apart by tag: DeadLine ends the game, CloneBoom and CloneSkill01
    /// set life to 0, CloneLaser takes one point, and any other tag is ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D target)
    {
        if(target.tag == "DeadLine")
        {
            // Lose runs before the block is removed, and the block goes whatever its remaining
            // life, with no explosion spawned.
            GamePlayController.instance.Lose();
            Destroy(gameObject);
           
        }else if (target.tag == "CloneBoom")
        {
            // Setting life to 0 rather than subtracting makes this tag destroy the block on the
            // next Update, however much life it had.
            life = 0;
            ChangeSprite();
            BeingAttackEffect();
            AudioSource.PlayClipAtPoint(minuslife, transform.position);
        }
        else if (target.tag == "CloneLaser")
        {
            life -= 1;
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

    void BeingAttackEffect()
    {
        StartCoroutine(ienum_BeingAttackEffect());
    }
    /// <summary>
    /// Tints this object's Image grey for 0.1 seconds, then sets it to white. Rapid hits start
    /// separate coroutines, and whichever finishes first resets the colour.
    /// </summary>
    IEnumerator ienum_BeingAttackEffect()
    {
        // "C8C8C8FF" parses to r = g = b = 200 with alpha 255.
        GetComponent<Image>().color = hexToColor("C8C8C8FF");

        yield return new WaitForSeconds(0.1f);

        GetComponent<Image>().color = Color.white;
    }

    /// <summary>
    /// Removes every "0x" and "#" substring, then reads RRGGBB with an optional AA; any length
    /// other than 8 leaves alpha at 255. Fewer than six characters make Substring throw
    /// ArgumentOutOfRangeException, and non-hex digits make byte.Parse throw FormatException.
    /// </summary>
    public static Color hexToColor(string hex)
    {
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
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
    void ChangeSprite()
    {
        // Chooses one of seven sprites by bands of ten life points, and every band sets the text
        // to black; life of 10 or less, including zero and negative values, uses sprite1.
        if(life <= 10)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else if(life <= 20 && life > 10)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else if (life <= 30 && life > 20)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else if (life <= 40 && life > 30)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else if (life <= 50 && life > 40)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else if (life <= 60 && life > 50)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else if (life <= 70 && life > 60)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }
        else
        if (life <= 80 && life > 70)
        {
            // From 71 to 130 the bands run sprite1 to sprite6 only, so life 85 falls in 81–90 and
            // gets sprite2.
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 90 && life > 80)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 100 && life > 90)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 110 && life > 100)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 120 && life > 110)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 130 && life > 120)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }else
        if (life <= 140 && life > 130)
        {
            // From 131 the full seven-band cycle repeats every 70 points, so life 145 gets sprite2
            // and life 201 starts over at sprite1.
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 150 && life > 140)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 160 && life > 150)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 170 && life > 160)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 180 && life > 170)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 190 && life > 180)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 200 && life > 190)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 210 && life > 200)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 220 && life > 210)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 230 && life > 220)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 240 && life > 230)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 250 && life > 240)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 260 && life > 250)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 270 && life > 260)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 280 && life > 270)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 290 && life > 280)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 300 && life > 290)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 310 && life > 300)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 320 && life > 310)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 330 && life > 320)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 340 && life > 330)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 350 && life > 340)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 360 && life > 350)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 370 && life > 360)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 380 && life > 370)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 390 && life > 380)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 400 && life > 390)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 410 && life > 400)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 420 && life > 410)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 430 && life > 420)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 440 && life > 430)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 450 && life > 440)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 460 && life > 450)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 470 && life > 460)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 480 && life > 470)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 490 && life > 480)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 500 && life > 490)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 510 && life > 500)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 520 && life > 510)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 530 && life > 520)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 540 && life > 530)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 550 && life > 540)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 560 && life > 550)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 570 && life > 560)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 580 && life > 570)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 590 && life > 580)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 600 && life > 590)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 610 && life > 600)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 620 && life > 610)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 630 && life > 620)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 640 && life > 630)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 650 && life > 640)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 660 && life > 650)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 670 && life > 660)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 680 && life > 670)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 690 && life > 680)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 700 && life > 690)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 710 && life > 700)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 720 && life > 710)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 730 && life > 720)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 740 && life > 730)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 750 && life > 740)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 760 && life > 750)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 770 && life > 760)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 780 && life > 770)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 790 && life > 780)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 800 && life > 790)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 810 && life > 800)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 820 && life > 810)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 830 && life > 820)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 840 && life > 830)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 850 && life > 840)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 860 && life > 850)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 870 && life > 860)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 880 && life > 870)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 890 && life > 880)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 900 && life > 890)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 910 && life > 900)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 920 && life > 910)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 930 && life > 920)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }
        else
        if (life <= 940 && life > 930)
        {
            image.sprite = sprite4;
            text.color = Color.black;
        }
        else
        if (life <= 950 && life > 940)
        {
            image.sprite = sprite5;
            text.color = Color.black;
        }
        else
        if (life <= 960 && life > 950)
        {
            image.sprite = sprite6;
            text.color = Color.black;
        }
        else
        if (life <= 970 && life > 960)
        {
            image.sprite = sprite7;
            text.color = Color.black;
        }else
        if (life <= 980 && life > 970)
        {
            image.sprite = sprite1;
            text.color = Color.black;
        }
        else
        if (life <= 990 && life > 980)
        {
            image.sprite = sprite2;
            text.color = Color.black;
        }
        else
        if (life <= 1000 && life > 990)
        {
            image.sprite = sprite3;
            text.color = Color.black;
        }

        else
        {
            // Any life above 1000 lands here and shows sprite7, while life 991 to 1000 still gets
            // sprite3 from the last band.
            image.sprite = sprite7;
            text.color = Color.black;
        }
    }
}
