using UnityEngine;

public class LaserBeam_Skill : MonoBehaviour
{
    public int direction;
    public float speed;
    bool counted;
    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.up * -1 * direction * speed * Time.deltaTime);

        // Beams that leave the screen upward count toward the turn end, just like hits.
        if (transform.localPosition.y >= 2000)
        {
            CheckSkillCount();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            CheckSkillCount();
        }

    }

    void CheckSkillCount()
    {
        // Each laser counts once, even when it meets two blocks before its destroy takes effect;
        // when seven are counted the next turn is triggered.
        if (counted) return;
        counted = true;
        Skill.instance.count++;
        if (Skill.instance.count >= 7)
        {
            Player.instance.startNextTurn = true;
        }

        Destroy(gameObject);

    }

}
