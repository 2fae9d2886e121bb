/*
 * Moves the snake head and its trailing segments one grid unit per physics step, reads WASD to
 * steer, grows on food, and dies on obstacles, its own body or bombs. A death zeroes the
 * direction. After 0.3 s, ResetState removes the body, clears the score and recentres the head,
 * restoring the direction held at death. Score and HighScore read the public score.
 */
using System.Collections.Generic;
using UnityEngine;

public class Snake : MonoBehaviour
{

    private Vector2 directionAtDeath;
    private Vector2 direction = Vector2.right;
    
    public int score;

    /// <summary>
    /// Index 0 is the head's own transform, added by ResetState; the later entries are spawned body
    /// pieces.
    /// </summary>
    public List<Transform> segments = new List<Transform>();
    public Transform segmentPrefab;
    public Transform particleT;

     [SerializeField] private AudioSource dieByBomb;
     [SerializeField] private AudioSource eat;
     [SerializeField] private AudioSource dieByObstacle;
    [SerializeField] private ParticleSystem particle;
    [SerializeField] private CameraShake cameraShake;

    /// <summary>
    /// resetPending marks a death timer in progress; dead blocks further obstacle and body deaths
    /// and trail particle moves until the reset.
    /// </summary>
    private int resetPending;
    private int dead;
    private float startingTime = 0.3f;
    private float currentTime;

    /// <summary>
    /// The head position is cached each Update for placing particleT.
    /// </summary>
    private float x;
    private float y;
 
    void Start()
    {
        ResetState();
        direction = Vector2.right;
        
        resetPending = 0;
    }

    void Update()
    {
        x = transform.position.x;
        y = transform.position.y;

        if (Input.GetKeyDown(KeyCode.W))
        {
            direction = Vector2.up;
            // particleT goes one unit behind the head, opposite the new direction; for example,
            // pressing W with the head at (3, 3) puts it at (3, 2).
            if(dead != 1)
            {
                particleT.position = new Vector2(x, y -1.0f);
            }
            

        }
        else if (Input.GetKeyDown(KeyCode.A))
        {
            direction = Vector2.left;
            if (dead != 1)
            {
                particleT.position = new Vector2(x + 1.0f, y);
            }
        }
        else if (Input.GetKeyDown(KeyCode.S))
        {
            direction = Vector2.down;
            if (dead != 1)
            {
                particleT.position = new Vector2(x , y + 1.0f);
            }
        }
        else if (Input.GetKeyDown(KeyCode.D))
        {
            direction = Vector2.right;
            if (dead != 1)
            {
                particleT.position = new Vector2(x - 1.0f, y);
            }
        }

        // While a reset is pending, direction is forced to zero every frame until currentTime runs
        // out, overriding any key pressed this frame.
        if(resetPending == 1)
        {
            direction = Vector2.zero;
            currentTime -= 1 * Time.deltaTime;


            if (currentTime <= 0)
            {
                ResetState();

                resetPending = 0;
                dead = 0;
            }



        }
       
    }

    private void FixedUpdate()
    {
        // Going tail first, each segment takes the old position of the one ahead; going front to
        // back would copy the head's position down the whole body.
        for (int i = segments.Count - 1; i > 0; i--)
        {
            segments[i].position = segments[i - 1].position;
        }

        // Rounding before adding removes drift; for example, (2.98, 3.01) moving right becomes (4,
        // 3).
        this.transform.position = new Vector3(
            Mathf.Round(this.transform.position.x) + direction.x,
            Mathf.Round(this.transform.position.y) + direction.y,

            0.0f
            
        );

    }

    private void Grow()
    {
        Transform segment = Instantiate(this.segmentPrefab);
        // The new piece starts on the tail and separates from it on the next FixedUpdate, when the
        // tail moves on.
        segment.position = segments[segments.Count - 1].position;
        score++;
        PlayerPrefs.SetInt("HighScore", score);

        segments.Add(segment);
    }

    public void ResetState()
    {
        // The loop starts at 1 so the head itself is not destroyed.
        for (int i = 1; i < segments.Count; i++)
        {
            Destroy(segments[i].gameObject);
        }

        segments.Clear();
        segments.Add(transform);
        score = 0;

        transform.position = Vector3.zero;
        // Restores the direction held at death; before any death directionAtDeath is zero, so Start
        // sets right afterwards.
        direction = directionAtDeath;
      
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Food")
        {
            Grow();
            eat.Play();
        }
        
        else if (other.tag == "Obstacle" && dead == 0)
        {

            resetPending = 1;
            currentTime = startingTime;
            directionAtDeath = direction;
            direction = Vector2.zero;
            dieByObstacle.Play();
            particle.Play();
            dead = 1;

        }
        else if (other.tag == "Bomb")
        {

            // Unlike the other deaths, a bomb also hits an already dead snake and restarts the 0.3
            // s timer. directionAtDeath is kept in that case, since direction is already zero.
            resetPending = 1;
            currentTime = startingTime;
            if (dead == 0)
            {
                directionAtDeath = direction;
            }
            direction = Vector2.zero;
            dieByBomb.Play();
            StartCoroutine(cameraShake.Shake(0.15f, 0.4f));
            particle.Play();
            dead = 1;

        }
        else if (other.tag == "Body" && dead == 0)
        {

            resetPending = 1;
            currentTime = startingTime;
            directionAtDeath = direction;
            direction = Vector2.zero;
            dieByObstacle.Play();
            particle.Play();
            dead = 1;

        }
    }
}
