/*
 * Drives Level through its text commands and checks the status line against regular expressions.
 * The constructor clears the cursor lock and input axes, loads a fresh level and takes one step so
 * that Start runs. Play splits a script on semicolons, expands "drop N" into a hit on the next
 * unused brick under seed N followed by a step, requires every other command to be accepted, and
 * appends the paddle joint's enabled flag, the cursor lock state and the quit flag.
 */
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// Counts drops so far, so each drop hits a new brick; xUnit builds a new instance for each
    /// test, which starts it at 0.
    /// </summary>
    int brick;

    public GameTests()
    {
        Cursor.lockState = CursorLockMode.None;
        Host.axes.Clear();
        Level.Load();
        Play("wait 0.02");
    }

    // Runs commands of the start, and "drop N": a hit under seed N, then a step. Seeds: 0 drops nothing;
    // 1 SpeedUpBall, 5 SpeedDownBall, 26 SpeedUpPlayer, 30 SpeedDownPlayer, 3 Crecer, 7 Encoger.
    string Play(string script)
    {
        foreach (var line in script.Split(';'))
            if (line.StartsWith("drop"))
            {
                // The slice skips the five characters of "drop ".
                Random.InitState(int.Parse(line[5..]));
                Play($"hit {brick++};wait 0.02");
            }
            else
                Assert.True(Level.Run(line));
        return $"{Level.Status()} {Level.paddle.GetComponent<FixedJoint2D>().enabled} {Cursor.lockState} {Level.quit}";
    }

    [Theory]
    [InlineData("wait 1.98", "ball 0.00 -3.00 v 0.60 -5.97 .* False Locked")]
    [InlineData("keys -1;wait 1", "paddle -10.00 ")]
    [InlineData("mouse 1;press;mouse 4;wait 0.02;release;mouse 9;wait 0.02", "paddle 3.00 ")]
    [InlineData("drop 0;drop 3", "bricks 23 capsules Crecer:cyan True")]
    [InlineData("drop 3;fall;miss;miss", "bricks 24 capsules  ")]
    [InlineData("wait 3;miss;wait 2", "ball 0.00 -3.00 v 0.60 -5.97 ")]
    [InlineData("hit 0;miss;miss;miss", "bricks 25 ")]
    [InlineData("hit 0;wait 62.96;hit 1;wait 0.02", "bricks 25 ")]
    [InlineData("drop 26;catch;drop 30;catch;drop 30;catch;drop 7;catch;drop 7;catch;keys 1;wait 2;drop 1;catch;drop 1;catch;wait 0.02",
        "paddle 10.30 width 0.5 .* v 0.90 -8.96 ")]
    [InlineData("drop 1;catch;drop 5;catch;drop 5;catch;wait 2", "v 0.60 -5.97 ")]
    public void Shows(string script, string status) => Assert.Matches(status, Play(script));

    [Fact]
    public void TheLastBrickQuitsLater()
    {
        for (int i = 0; i < 25; i++)
            Play("hit " + i);
        // After the last brick, 99 steps of 0.02 s leave quit false and the 100th sets it, so
        // quitting follows 2 s later.
        Assert.EndsWith("False", Play("wait 1.98"));
        Assert.EndsWith("True", Play("wait 0.02"));
    }

    [Fact]
    public void ACaughtCapsuleActsThenGoes()
    {
        Play("drop 3");
        var capsule = Level.Capsules()[0];
        // The capsule appears where brick 0 stood, at (-4, 1).
        Assert.Equal(new Vector3(-4, 1, 0), capsule.transform.position);
        Assert.Matches("width 1.5 .*capsules  ", Play("catch;wait 0.02"));
        Assert.True(capsule.GetComponent<AudioSource>().isPlaying && !capsule.GetComponentInChildren<SpriteRenderer>().gameObject.activeSelf);
        // Counting the step after the catch, 0.98 s has passed here, so the capsule still exists;
        // the next 0.02 s step removes it.
        Play("wait 0.96");
        Assert.True(capsule != null);
        Play("wait 0.02");
        Assert.True(capsule == null);
    }
}
