using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public Snake snake;
    public Text scoreText;

    // Update is called once per frame
    private void Update()
    {
        // Reads the score every frame, so it shows zero right after ResetState.
        scoreText.text = "Score: " + snake.score.ToString();
    }
}
