/*
 * Keeps the best score in PlayerPrefs under "HighScore", raises it whenever the snake's current
 * score exceeds it, and shows it each frame.
 */
using UnityEngine;
using UnityEngine.UI;


public class HighScore : MonoBehaviour
{
    public Snake snake;
    public Text highScore;

    private int best;

    private void Start()
    {
        best = PlayerPrefs.GetInt("HighScore", 0);
    }

    // Update is called once per frame
    private void Update()
    {
        Best();
    }

    private void Best()
    {
        if (best < snake.score)
        {
            best = snake.score;
        }

        highScore.text = "High Score: " + best.ToString();
        // This runs every frame, so the stored value is rewritten even when best has not changed.
        PlayerPrefs.SetInt("HighScore", best);
    }
}
