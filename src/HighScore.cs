using UnityEngine;
using UnityEngine.UI;


public class HighScore : MonoBehaviour
{
    public Snake snake;
    public Text highScore;

    private int best;

    // Update is called once per frame
    private void Update()
    {
        Best();
    }

    private void Best()
    {
        // best starts at zero each run, so the shown value only covers the current session.
        if (best < snake.score)
        {
            best = snake.score;
        }

        highScore.text = "High Score: " + best.ToString();
        // Written every frame, overwriting whatever Grow stored under the same key.
        PlayerPrefs.SetInt("HighScore", best);
        PlayerPrefs.GetInt("HighScore", 0);
    }
}
