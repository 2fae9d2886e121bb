/*
 * xUnit tests that play the game through Program.Command and check the results through Program's
 * static references. Parallel runs are turned off because Program, Engine, Random and PlayerPrefs
 * hold all their state in static fields that every test shares. Most tests begin with Play, which
 * resets saved scores, seeds Random and starts a game; Eat then puts food in the head's path. Time
 * is given in seconds and turned into 0.02 s steps, so "wait 0.3" runs 15 frames.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static string Play()
    {
        // Clears any high score saved by an earlier test, and seeds Random so food and bomb
        // placements repeat from run to run.
        PlayerPrefs.DeleteAll();
        Random.InitState(7);
        Program.Start();
        return Program.Command("click Play");
    }

    static string Eat()
    {
        Vector3 head = Program.snake.transform.position;
        // Two cells to the right of the head, which the tests expect to move right one cell per
        // step, so "wait 0.04" (two steps) reaches the food.
        Program.food.transform.position = new Vector3(head.x + 2, head.y, 0);
        return Program.Command("wait 0.04");
    }

    /// <summary>
    /// A cell of the grid: whole-number coordinates inside the 30 by 20 area, so |x| &lt;= 15 and
    /// |y| &lt;= 10.
    /// </summary>
    static bool InGrid(Vector3 p) => p.x == Mathf.Round(p.x) && p.y == Mathf.Round(p.y) && System.Math.Abs(p.x) <= 15 && System.Math.Abs(p.y) <= 10;

    [Fact]
    public void MainMenuShowsCreditsPlaysAndQuits()
    {
        Program.Start();
        Assert.Equal("menu | credits shown | played basic", Program.Command("click Credits"));
        Assert.Equal("menu | credits hidden | played back", Program.Command("click Back"));
        // One frame ran after the scene loaded, so the head has already moved from (0, 0) to (1,
        // 0).
        Assert.StartsWith("game | head (1, 0) length 1", Program.Command("click Play"));
        Program.Start();
        Assert.EndsWith("played back", Program.Command("click Quit"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void SteeringTurnsTheHeadAndMovesACellEachStep()
    {
        Play();
        Program.Command("key W");
        Vector3 head = Program.snake.transform.position;
        // The trail is expected one cell behind the head, below it, after a turn upward.
        Assert.Equal(new Vector3(head.x, head.y - 1, 0), Program.trail.position);
        Program.Command("wait 0.1");
        Assert.Equal(new Vector3(head.x, head.y + 5, 0), Program.snake.transform.position);
    }

    [Fact]
    public void EatingGrowsScoresAndMovesTheFood()
    {
        Play();
        Assert.EndsWith("played eat", Eat());
        Vector3 head = Program.snake.transform.position;
        Assert.Equal(2, Program.snake.segments.Count);
        Assert.Equal("Score: 1", Program.scoreText.text);
        Assert.True(InGrid(Program.food.transform.position));
        Program.Command("wait 0.02");
        // The new segment is expected to take the head's position from one step earlier.
        Assert.Equal(head, Program.snake.segments[1].position);
    }

    [Fact]
    public void ScoreAndHighScoreTextsFollowTheGame()
    {
        Play();
        Eat();
        Eat();
        Assert.Equal("Score: 2", Program.scoreText.text);
        Assert.Equal("High Score: 2", Program.highScoreText.text);
        // 50 steps are more than enough for a head near x 5 to reach the right wall at x 16; the
        // score is expected to reset while the high score stays.
        Program.Command("wait 1");
        Assert.Equal("Score: 0", Program.scoreText.text);
        Assert.Equal("High Score: 2", Program.highScoreText.text);
    }

    [Fact]
    public void HighScoreIsReadBackWhenTheGameStartsAgain()
    {
        Play();
        Eat();
        Eat();
        Program.Command("key Escape");
        Program.Command("click Menu");
        // The game scene is rebuilt, but PlayerPrefs is not cleared by a scene load, so the high
        // score of 2 comes back.
        string game = Program.Command("click Play");
        Assert.Contains("Score: 0 | High Score: 2", game);
    }

    [Fact]
    public void DeathStopsTheSnakeAndResetKeepsItsDirection()
    {
        Play();
        Eat();
        Program.Command("key W");
        // 15 steps upward reach the top wall, whose cell is y 11.
        Assert.Contains("played dieByObstacle explosion", Program.Command("wait 0.3"));
        Vector3 dead = Program.snake.transform.position;
        Assert.Equal(11, dead.y);
        Program.Command("wait 0.1");
        Assert.Equal(dead, Program.snake.transform.position);
        // After the death pause the snake is expected back at x 0, still heading up, with only its
        // head left.
        Program.Command("wait 0.2");
        Vector3 head = Program.snake.transform.position;
        Assert.Equal(0, head.x);
        Assert.InRange(head.y, 1, 10);
        Assert.Single(Program.snake.segments);
        Assert.Equal("Score: 0", Program.scoreText.text);
    }

    [Fact]
    public void BombFollowsTheWarningCycle()
    {
        Play();
        Program.Command("wait 1.5");
        Vector3 marker = Program.warn.transform.position;
        // By 75 steps the warning is back at its parked y of 24, and the bomb sits where the
        // warning was.
        Assert.Equal(new Vector3(Program.warn.posx, 24, 0), marker);
        Assert.Equal(new Vector3(Program.warn.posx, Program.warn.posy, 0), Program.bomb.transform.position);
        Assert.True(InGrid(Program.bomb.transform.position));
        Program.Command("wait 3");
        Assert.Equal(new Vector3(0, 24, 0), Program.bomb.transform.position);
    }

    [Fact]
    public void BombDeathShakesTheCamera()
    {
        Play();
        Vector3 head = Program.snake.transform.position;
        Program.bomb.transform.position = new Vector3(head.x + 2, head.y, 0);
        Assert.Contains("played dieByBomb explosion", Program.Command("wait 0.04"));
        Program.Command("wait 0.02");
        // One step after the bomb hit, the camera is expected away from its start, and back at (0,
        // 0, -10) ten steps later.
        Assert.NotEqual(new Vector3(0, 0, -10), Program.mainCamera.position);
        Program.Command("wait 0.2");
        Assert.Equal(new Vector3(0, 0, -10), Program.mainCamera.position);
    }

    [Fact]
    public void PauseMenuFreezesOpensOptionsAndLeaves()
    {
        Play();
        // Escape pauses by setting timeScale to 0 and showing the pause panel.
        Assert.Contains("panels pause | time 0", Program.Command("key Escape"));
        Assert.Contains("panels options | time 0", Program.Command("click Options"));
        Assert.Contains("panels pause | time 0", Program.Command("key Escape"));
        Program.Command("click Options");
        Assert.Contains("panels pause | time 0", Program.Command("click Back"));
        Assert.Contains("panels | time 1", Program.Command("click Resume"));
        Assert.Contains("panels pause", Program.Command("key Escape"));
        Assert.Contains("panels | time 1", Program.Command("key Escape"));
        Program.Command("key Escape");
        Assert.Equal("menu | credits hidden | played back", Program.Command("click Menu"));
        Assert.Equal(1f, Time.timeScale);
        Play();
        Program.Command("key Escape");
        Program.Command("click Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void OptionsSetTheMixers()
    {
        Play();
        // Effects still reads 0, the value of a mixer parameter that was never set.
        Assert.EndsWith("music -20 | effects 0", Program.Command("slide Music -20"));
        Assert.EndsWith("music -20 | effects -5", Program.Command("slide Effects -5"));
    }

    [Fact]
    public void SnakeOfFourTurningBackDies()
    {
        Play();
        Eat();
        Eat();
        Eat();
        Assert.Equal(4, Program.snake.segments.Count);
        Program.Command("key A");
        // With four segments, turning back into the body is expected to kill the snake at once
        // with the obstacle sound.
        Assert.EndsWith("played dieByObstacle explosion", Program.Command("wait 0.02"));
    }

    [Fact]
    public void FoodOnAWallJumpsIntoTheGrid()
    {
        Play();
        // x -16 is the center of the left wall, outside the grid.
        Program.food.transform.position = new Vector3(-16, 3, 0);
        Program.Command("wait 0.02");
        Assert.True(InGrid(Program.food.transform.position));
    }

    [Fact]
    public void NothingMovesWhilePaused()
    {
        Play();
        string paused = Program.Command("key Escape");
        // 100 frames at timeScale 0 skip FixedUpdate and contact checks, so the report must not
        // change.
        Assert.Equal(paused, Program.Command("wait 2"));
    }
}
