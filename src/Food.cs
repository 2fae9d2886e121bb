/*
 * Places the food at a random grid-snapped point inside gridArea at start, and moves it again when
 * a trigger touches it from the player, an obstacle, a body segment or a warning bomb.
 */
using UnityEngine;

public class Food : MonoBehaviour
{
    public BoxCollider2D gridArea;

    // Start is called before the first frame update
    public void Start()
    {
        RandomizePosition();
    }

    private void RandomizePosition()
    {
        Bounds bounds = this.gridArea.bounds;

        float x = Random.Range(bounds.min.x, bounds.max.x);
        float y = Random.Range(bounds.min.y, bounds.max.y);
        // Rounding snaps the point to whole units, the same grid the snake moves on; for example,
        // x = 3.6 becomes 4.
        this.transform.position = new Vector3(Mathf.Round(x), Mathf.Round(y), 0.0f);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {
            RandomizePosition();
        }
        if (other.tag == "Obstacle")
        {

            RandomizePosition();
        }
        if (other.tag == "Body")
        {

            RandomizePosition();
        }
        if (other.tag == "Warn Bomb")
        {

            RandomizePosition();
        }
    }

}
