/*
 * Moves a beam along its row, left for direction 1 and right for -1, and destroys it beyond x
 * ±1500.
 */
using UnityEngine;

public class LaserBeam_Horizontal : MonoBehaviour
{
    public int direction;
    public float speed;

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.right * -1 * direction * speed * Time.deltaTime);

        if (transform.localPosition.x >= 1500 || transform.localPosition.x <= -1500)
        {
            Destroy(gameObject);
        }
    }
}
