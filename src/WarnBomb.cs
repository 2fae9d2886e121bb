/*
 * Shows a warning at a random grid point for the first second of each six-second cycle. It then
 * records that point in posx and posy for Bomb and moves itself to (rounded x, 24) until the cycle
 * ends and a new point is drawn.
 */
using UnityEngine;
using UnityEngine.UI;

public class WarnBomb : MonoBehaviour
{
    public BoxCollider2D gridArea;

    private float startingTime = 6f;
    private float currentTime;

    /// <summary>
    /// x and y hold the unrounded random point. posx and posy are its rounded copies, set only
    /// while the timer is in (0, 5].
    /// </summary>
    public float x;
    public float y;
    public float posx;
    public float posy;


    public void Start()
    {
        RandomizePosition();
        currentTime = startingTime;

    }

    private void RandomizePosition()
    {
        Bounds bounds = this.gridArea.bounds;
        
        x = Random.Range(bounds.min.x, bounds.max.x);
        y = Random.Range(bounds.min.y, bounds.max.y);
        this.transform.position = new Vector3(Mathf.Round(x), Mathf.Round(y), 0.0f);
    }
    private void Update()
    {
        currentTime -= 1 * Time.deltaTime;

        if (currentTime > 0f && currentTime <= 5f)
        {
            posx = Mathf.Round(x);
            posy = Mathf.Round(y);
            this.transform.position = new Vector3(Mathf.Round(x), 24f, 0.0f);
        }
        
        if (currentTime <= 0)
        {

            RandomizePosition();


            currentTime = startingTime;

           
        }


    }



    private void OnTriggerEnter2D(Collider2D other)
    {
         if (other.tag == "Food")
        {
            RandomizePosition();
        }
        // A point redrawn here changes x and y, and posx and posy pick it up on the next frame
        // inside the (0, 5] window.
        if (other.tag == "Body")
        {
          
            RandomizePosition();
        }
    }
}
