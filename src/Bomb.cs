/*
 * Cycles a six-second countdown that puts the bomb on the position WarnBomb last recorded, then
 * moves it to (0, 24) until the countdown restarts.
 */
using UnityEngine;
using UnityEngine.UI;

public class Bomb : MonoBehaviour
{
    public BoxCollider2D gridArea;

    private float startingTime = 6f;
    private float currentTime;

    public WarnBomb warn;
    public void Start()
    {
        currentTime = startingTime;
        }
    private void Update()
    {
        FollowWarning();

        if (currentTime <= 0)
        {

            currentTime = startingTime;


        }
    }
    private void FollowWarning()
    {
        currentTime -= 1 * Time.deltaTime;

        // With the timer starting at 6, the bomb sits on warn's spot from about 1 s to 4 s into
        // each cycle, and stays put while the timer is between 3 and 2.
        if (currentTime < 5f && currentTime >= 3f)
        {
           

            this.transform.position = new Vector3(Mathf.Round(warn.posx), Mathf.Round(warn.posy), 0.0f);
        } 
        if (currentTime <= 2f)
        {
            this.transform.position = new Vector3(0.0f, 24f, 0.0f);
        }

    }




}
