// The example host: it lays out the scene on the engine stand-in and runs frames from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Example
{
    /// <summary>
    /// Handles to the objects that Layout creates, reassigned each time the scene is laid out.
    /// Main's report and the tests read them, so they hold nothing until the first frame after Load
    /// has run.
    /// </summary>
    public static GameObject body, pack, drill, background, score, startScreen;
    public static GameObject[] pillars, panels;

    public static void Main()
    {
        Load();
        string line;
        // Each input line is one command. A number runs that many frames without a tap. Any other
        // line runs one frame with a tap, and because TryParse then leaves frames at 0, the loop
        // after it does nothing. For example, "3" runs three plain frames and "x" runs one tapped
        // frame. A negative number runs no frames but still prints a report.
        while ((line = Console.ReadLine()) != null)
        {
            if (!int.TryParse(line, out int frames)) Engine.Frame(true);
            for (int i = 0; i < frames; i++) Engine.Frame(false);
            // One status line is printed after each command, with positions shown as (x,y) to two
            // decimals.
            Console.WriteLine($"t={F(Time.time)} {score.GetComponent<GUIText>().text} high={Score.highscore} | body {P(body)}"
                + $" vy={F(body.GetComponent<Rigidbody2D>().velocity.y)} pack {P(pack)} drill {P(drill)} | whole: body="
                + $"{PlayerMovement.playerAlive} pack={PlayerMovement.packAlive} drill={PlayerMovement.drillAlive} over={PlayerMovement.gameOver}"
                + $" | start screen={startScreen.GetComponent<SpriteRenderer>().enabled} | pillars {string.Join(" ", pillars.Select(P))}"
                + $" | offset={F(background.GetComponent<Renderer>().material.mainTextureOffset.x)} | panels {string.Join(" ", panels.Select(P))}");
        }
    }

    // The scene is build index 0, laid out as the next frame begins.
    public static void Load()
    {
        // The engine clears every object before it runs a layout. Each call therefore gives a
        // fresh scene and new objects in the static fields, and the tests depend on this.
        SceneManager.scenes[0] = Layout;
        SceneManager.LoadScene(0);
    }

    static void Layout()
    {
        body = Place<CircleCollider2D>("body", -1, 0, 0.6f, 0.6f);
        // Place tags each object with its name, so this replaces the tag "body" with "Player".
        body.tag = "Player";
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        var movement = body.AddComponent<PlayerMovement>();
        movement.upForce = 250;
        movement.maxVelocity = 4;
        movement.deathXVelocity = -3;
        movement.minTimeBetweenJumps = 0.2f;
        // The body sits at x = -1, so the pack starts at (-1.5, -0.45) and the drill at (-0.5,
        // -0.4), at their joint offsets from the body.
        pack = Part<BoxCollider2D>("pack", -0.5f, -0.45f, 0.4f, 0.6f);
        drill = Part<PolygonCollider2D>("drill", 0.5f, -0.4f, 0.4f, 0.3f);

        pillars = new GameObject[3];
        for (int i = 0; i < pillars.Length; i++)
        {
            // All three pillars start the same way, at x = 6 and 4 high.
            pillars[i] = Place<BoxCollider2D>("pillar", 6, 0, 0.6f, 4);
            pillars[i].AddComponent<ObstacleMovement>().moveSpeed = 0.05f;
            pillars[i].AddComponent<PlayerCollision>().collisionForceVector = new Vector2(-1, 3);
        }
        // The ground is 20 wide, centred at y = -4.5, so its top edge is at y = -4. It has no
        // Rigidbody2D, so it only meets objects that have one.
        Place<BoxCollider2D>("ground", 0, -4.5f, 20, 1).AddComponent<PlayerCollision>().collisionForceVector = new Vector2(0, 5);

        background = new GameObject("background");
        background.AddComponent<Renderer>();
        background.AddComponent<BackgroundWrap>().scrollSpeed = 0.1f;
        // On a layer of their own, the panels and the looper meet neither the player nor the pillars.
        panels = new[] { Place<BoxCollider2D>("panel", 0, 0, 10, 10), Place<BoxCollider2D>("panel", 10, 0, 10, 10) };
        foreach (var panel in panels)
        {
            panel.layer = 1;
            var rb = panel.AddComponent<Rigidbody2D>();
            rb.gravityScale = 0;
            // With gravityScale 0 the engine adds no fall, so each panel drifts left at 1 unit per
            // second.
            rb.velocity = new Vector2(-1, 0);
        }
        // The looper is 1 wide at x = -10. Panel 0 is 10 wide, so the two overlap once |x + 10| *
        // 2 < 11, that is once the panel's centre passes x = -4.5, which takes 4.5 s from x = 0.
        var looper = Place<BoxCollider2D>("looper", -10, 0, 1, 10);
        looper.layer = 1;
        looper.AddComponent<BackgroundLooperScript>();

        score = new GameObject("score");
        score.AddComponent<GUIText>();
        score.AddComponent<Score>();
        startScreen = new GameObject("start screen");
        startScreen.AddComponent<SpriteRenderer>();
        startScreen.AddComponent<TapToStart>();
    }

    static GameObject Place<T>(string name, float x, float y, float width, float height) where T : Collider2D, new()
    {
        // The name doubles as the tag. Every collider is made a trigger, so contacts reach the
        // scripts only as trigger messages.
        var go = new GameObject(name) { tag = name };
        go.transform.position = new Vector2(x, y);
        var collider = go.AddComponent<T>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = true;
        return go;
    }

    // A part, held by a joint at its offset from the body.
    static GameObject Part<T>(string name, float dx, float dy, float width, float height) where T : Collider2D, new()
    {
        // The part is placed at the body's start x plus dx, where the joint will hold it. The body
        // must already exist with its Rigidbody2D, because the joint connects to it.
        var part = Place<T>(name, -1 + dx, dy, width, height);
        part.AddComponent<Rigidbody2D>();
        part.AddComponent<Animator>();
        var joint = part.AddComponent<FixedJoint2D>();
        joint.connectedBody = body.GetComponent<Rigidbody2D>();
        joint.connectedAnchor = new Vector2(dx, dy);
        return part;
    }

    /// <summary>
    /// Uses the current culture's decimal separator; for example, 5.5 gives "5.50" and -0.456 gives
    /// "-0.46".
    /// </summary>
    static string F(float value) => value.ToString("0.00");
    static string P(GameObject go) => $"({F(go.transform.position.x)},{F(go.transform.position.y)})";
}
