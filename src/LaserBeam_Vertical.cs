/*
 * Moves a beam along its column, down for direction 1 and up for -1, and destroys it beyond y
 * ±2000.
 */
using UnityEngine;

public class LaserBeam_Vertical : MonoBehaviour
{
    public int direction;
    public float speed;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.up * -1 * direction * speed * Time.deltaTime);

        if (transform.localPosition.y >= 2000 || transform.localPosition.y <= -2000)
        {
            Destroy(gameObject);
        }
    }

}
