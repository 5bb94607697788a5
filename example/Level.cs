/*
 * Builds the game's level in code instead of from a scene file, drives it with one-line text
 * commands and reports a status line after each. Load registers Build under the scene name "Level"
 * and then loads that scene, which calls Build to create the camera, ball, paddle, card prefab,
 * manager, die detector and a 5 by 5 brick grid, and to wire private fields by reflection. Run
 * turns a command into a direct engine message, such as a collision, trigger, mouse event or a run
 * of fixed steps. Status reads positions, velocity, surviving bricks and live capsules.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Arkanoid;
using UnityEngine;
using UnityEngine.SceneManagement;

// The level as its scene would build it, and the engine's part around it.
public static class Level
{
    public static GameObject ball, paddle, dieDetector, prefab;
    /// <summary>
    /// Destroyed bricks compare equal to null through Object's == operator, so Status counts the
    /// ones still standing with b != null.
    /// </summary>
    public static GameObject[] bricks = new GameObject[25];
    public static bool quit;

    /// <summary>
    /// The quitting event sets quit, which ends the wait loop early and stops the command loop in
    /// Program.
    /// </summary>
    static Level() => Application.quitting += () => quit = true;

    public static void Load()
    {
        // With the invariant culture, float.TryParse accepts "0.02" and Status prints decimal
        // points on any machine locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Cleared on every Load because static state outlives a level, so a second Load in the
        // same process starts with quit false.
        quit = false;
        // The builder must be registered before LoadScene, because LoadScene looks it up by name
        // and calls it.
        Host.scenes["Level"] = Build;
        SceneManager.LoadScene("Level");
    }

    static void Build()
    {
        At(0, 0).AddComponent<Camera>();
        ball = At(0, -3).With<Rigidbody2D>().With<BoxCollider2D>().With<Ball>();
        paddle = At(0, -4).With<Rigidbody2D>().With<FixedJoint2D>().With<BoxCollider2D>().With<Player>();
        // The prefab is itself a live object tagged "Card", so Capsules has to leave it out.
        prefab = At(0, 0).With<AudioSource>().With<BoxCollider2D>().With<Card>();
        prefab.tag = "Card";
        // The sprite sits on a child object, so Status finds its color with
        // GetComponentInChildren.
        At(0, 0).With<SpriteRenderer>().transform.parent = prefab.transform;
        var manager = At(0, 0).AddComponent<GameManager>();
        // Set writes a non-public instance field; a misspelled name makes GetField return null,
        // and SetValue then throws.
        Set(paddle.GetComponent<Player>(), "ball", ball.GetComponent<Ball>());
        Set(manager, "ball", ball.GetComponent<Ball>());
        Set(manager, "cardPrefab", prefab.GetComponent<Card>());
        dieDetector = At(0, -6).With<BoxCollider2D>().With<DieDetector>();
        // Brick i sits at column i % 5 and row i / 5: for example, i = 7 gives x = 1 * 2 - 4 = -2
        // and y = 1 + 1 = 2, so x spans -4 to 4 and y spans 1 to 5.
        for (int i = 0; i < 25; i++)
            bricks[i] = At(i % 5 * 2 - 4, i / 5 + 1).With<BoxCollider2D>().With<Brick>();
    }

    /// <summary>
    /// The initializer sets the position on the Transform that the GameObject constructor has
    /// already added.
    /// </summary>
    static GameObject At(float x, float y) => new GameObject { transform = { position = new Vector3(x, y, 0) } };

    static GameObject With<T>(this GameObject item) where T : Component, new() => item.AddComponent<T>().gameObject;

    static void Set(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    /// <summary>
    /// Copies whose collider has been disabled, such as caught ones, still exist but are left out.
    /// </summary>
    public static GameObject[] Capsules() =>
        GameObject.FindGameObjectsWithTag("Card").Where(c => c != prefab && c.GetComponent<BoxCollider2D>().enabled).ToArray();

    /// <summary>
    /// An empty item list sends nothing, so "catch" and "fall" with no capsules do no harm.
    /// </summary>
    static void Touch(GameObject target, params GameObject[] items) =>
        Array.ForEach(items, item => target.SendMessage("OnTriggerEnter2D", item.GetComponent<BoxCollider2D>()));

    public static bool Run(string line)
    {
        string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float n = 0;
        // The second word must parse as a float or the result is null; one-word commands skip
        // parsing and leave n at 0. "wait x" and "press 3" both give null.
        Action command = word.Length < 2 || float.TryParse(word[1], out n) ? word switch
        {
            ["wait", _] => () =>
            {
                // Each step is 0.02 s, so "wait 1.98" runs 99 steps; the loop stops early once
                // quit is set.
                for (int i = (int)MathF.Round(n * 50); i > 0 && !quit; i--)
                    Host.Step(0.02f);
            },
            ["keys", _] => () => Host.axes["Horizontal"] = n,
            ["mouse", _] => () => Input.mousePosition = new Vector3(n, 0, 0),
            ["press"] => () => paddle.SendMessage("OnMouseDown"),
            ["release"] => () => paddle.SendMessage("OnMouseUp"),
            ["hit", _] when n % 1 == 0 && n >= 0 && n < 25 =>
                () => ball.SendMessage("OnCollisionEnter2D", new Collision2D(bricks[(int)n])),
            ["catch"] => () => Touch(paddle, Capsules()),
            ["fall"] => () => Touch(dieDetector, Capsules()),
            ["miss"] => () => Touch(dieDetector, ball),
            _ => null
        } : null;
        command?.Invoke();
        // A false result tells the caller to print the usage line.
        return command != null;
    }

    public static string Status()
    {
        // Assigning to Vector2 drops the z coordinate.
        Vector2 at = ball.transform.position, velocity = ball.GetComponent<Rigidbody2D>().velocity;
        var capsules = Capsules().Select(c => $"{c.GetComponent<Card>().GetPowerUpType}:{c.GetComponentInChildren<SpriteRenderer>().color}");
        // The width shown is the paddle's localScale.x.
        return $"t {Host.time:0.00} paddle {paddle.transform.position.x:0.00} width {paddle.transform.localScale.x} ball {at.x:0.00} " +
            $"{at.y:0.00} v {velocity.x:0.00} {velocity.y:0.00} bricks {bricks.Count(b => b != null)} capsules {string.Join(" ", capsules)}";
    }
}
