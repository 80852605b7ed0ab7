// Plays the engine's part: builds the scene and each ball as the prefab is, then runs the
// commands read from standard input (README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Balls in spawn order. The commands and Show address them by index, and a destroyed ball
    /// stays in the list, so later indices never shift.
    /// </summary>
    public static List<ColorBallScript> balls = new();

    /// <summary>
    /// Clears the engine and recreates the two singletons. AddComponent runs Awake at once, so
    /// creatorBall.Instance and mainscript.Instance are set before any ball is spawned.
    /// </summary>
    public static void Setup()
    {
        Engine.Reset();
        balls.Clear();
        new GameObject("creatorBall").AddComponent<creatorBall>();
        new GameObject("mainscript").AddComponent<mainscript>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.AddComponent<SpriteRenderer>();
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>
    /// Builds a ball with all its components, its smallpanda child and its inactive chain child in
    /// place before SetColor runs. sprites gets one sprite per BallColor in enum order, named ball_
    /// plus the colour. Every public Sprite field gets a sprite named after that field, so sprite
    /// choices can be checked by name.
    /// </summary>
    public static ColorBallScript Spawn(BallColor color, float x, float y)
    {
        var go = new GameObject("ball");
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animation>();
        go.AddComponent<ball>();
        var script = go.AddComponent<ColorBallScript>();
        var mark = Child(go, "smallpanda");
        mark.AddComponent<Animation>();
        mark.AddComponent<PandaAnimation>();
        Child(go, "chain").SetActive(false);
        script.sprites = Enum.GetNames(typeof(BallColor)).Select(n => new Sprite("ball_" + n)).ToArray();
        script.LargePandaAnimation = Enumerable.Range(0, 3).Select(i => new Sprite("largepanda" + i)).ToArray();
        foreach (var field in typeof(ColorBallScript).GetFields().Where(f => f.FieldType == typeof(Sprite)))
            field.SetValue(script, new Sprite(field.Name));
        go.transform.position = new Vector3(x, y, 0);
        balls.Add(script);
        script.SetColor(color);
        return script;
    }

    public static void Run(float seconds)
    {
        // Runs whole 60 Hz frames, so 3.5 seconds gives 210 steps of 1/60 s. Anything that rounds
        // to zero frames or below runs none.
        for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Engine.Step(1 / 60f);
    }

    /// <summary>
    /// A non-number or an index past the list throws, and Main prints the error.
    /// </summary>
    static ColorBallScript Ball(string number) => balls[int.Parse(number)];

    static void Show()
    {
        for (int i = 0; i < balls.Count; i++)
        {
            var s = balls[i];
            // Engine.Remove sets destroyed, so a removed ball prints only this.
            if (s.gameObject.destroyed) { Console.WriteLine(i + " destroyed"); continue; }
            var t = s.transform;
            var r = s.GetComponent<SpriteRenderer>();
            var mark = t.Find("smallpanda");
            var b = s.GetComponent<ball>();
            // Each RotateWheel child adds its sprite, sorting order and z angle to the line.
            var wheels = t.Cast<Transform>().Where(w => w.gameObject.name == "RotateWheel").Select(w => w.GetComponent<SpriteRenderer>())
                .Select(w => $" wheel={w.sprite.name}/{w.sortingOrder}/{w.transform.eulerAngles.z:0.##}");
            Console.WriteLine($"{i} pos={t.position} tag={s.tag} sprite={r.sprite?.name} order={r.sortingOrder} scale={t.localScale}"
                + $" mark={mark.GetComponent<SpriteRenderer>().sprite?.name}/{mark.GetComponent<Animation>().isPlaying}"
                + $" chain={t.Find("chain").gameObject.activeSelf}/{b.isChainBall} spider={b.isSpiderBall}/{s.IsSpiderActive()}"
                + $" SmallPandaKey={s.SmallPandaKey}{string.Concat(wheels)}");
        }
        Console.WriteLine("pandas " + creatorBall.Instance.Pandas.Count);
    }

    public static void Main()
    {
        Setup();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Several spaces count as one, and a blank line is skipped.
            var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) continue;
            // Missing arguments, bad numbers and failures inside a called game method all end in
            // the catch. GetBaseException unwraps the reflection wrapper that MethodInfo.Invoke in
            // Engine.Call puts around the game's exception, so its own message is shown.
            try
            {
                switch (a[0])
                {
                    case "spawn": Spawn(Enum.Parse<BallColor>(a[1]), float.Parse(a[2]), float.Parse(a[3])); break;
                    case "id": Ball(a[1]).SetColor(int.Parse(a[2])); break;
                    case "random": Ball(a[1]).ChangeRandomColor(); break;
                    // Calls the named method on every component of the ball. An optional fourth
                    // word is parsed as an int argument; without it null is passed.
                    case "event": Ball(a[1]).gameObject.SendMessage(a[2], a.Length > 3 ? int.Parse(a[3]) : null); break;
                    case "move": Ball(a[1]).transform.position = new Vector3(float.Parse(a[2]), float.Parse(a[3]), 0); break;
                    case "parent": Ball(a[1]).transform.SetParent(Ball(a[2]).transform); break;
                    case "run": Run(float.Parse(a[1])); break;
                    case "show": Show(); break;
                    default: Console.WriteLine("unknown command: " + a[0]); break;
                }
            }
            catch (Exception e) { Console.WriteLine("error: " + e.GetBaseException().Message); }
        }
    }
}
