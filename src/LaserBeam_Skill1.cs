/*
 * Moves the laser along its local up axis at speed units per second, scaled by direction, and
 * destroys it once localPosition.y reaches 2000 or it touches an Enemy-tagged collider.
 */
using UnityEngine;

public class LaserBeam_Skill1 : MonoBehaviour
{
    public int direction;
    public float speed;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.up * -1 * direction * speed * Time.deltaTime);
        if(transform.localPosition.y >= 2000f)
        {
            CheckSkillCount();
        }

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            CheckSkillCount();
        }
    }
    void CheckSkillCount()
    {
        Destroy(this.gameObject);
    }
}
