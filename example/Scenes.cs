// Does Unity's part for the stand-in engine in stubs/UnityEngine: builds the scene that the argument names,
// with the objects and inspector values that a Unity scene file would hold, and runs its frames from typed
// commands, printing the screen after each.
using System;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Without exactly one known scene name only the usage text is printed; otherwise each typed
    /// line is answered with the screen after it.
    /// </summary>
    public static void Main(string[] args)
    {
        if (args.Length != 1 || !Load(args[0]))
        {
            Console.WriteLine("usage: dotnet run -- prototype|game");
            return;
        }
        Console.Write(Engine.ScreenText());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line != "quit")
            Console.Write(Command(line));
    }

    /// <summary>
    /// Builds the scene named and runs its first frame.
    /// </summary>
    public static bool Load(string scene)
    {
        // Clears the previous scene and resets time, so each call starts afresh; an unknown name
        // therefore returns false with no scene left.
        Engine.Load();
        if (scene == "prototype")
            Prototype();
        else if (scene == "game")
            Game();
        else
            return false;
        Engine.Frame(KeyCode.None, false, 0);
        return true;
    }

    public static string Command(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        int button;
        KeyCode key;
        // wait runs whole frames of the fixed deltaTime: wait 0.1 is 0.1 / 0.0625 = 1.6, rounded
        // to 2 frames, and wait 9.5 is 152; it stops early if the game quits.
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out seconds))
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !Engine.quit; i--)
                Engine.Frame(KeyCode.None, false, 0);
        else if (words.Length == 1 && words[0] == "click")
            Engine.Frame(KeyCode.None, true, 0);
        else if (words.Length == 2 && words[0] == "click" && int.TryParse(words[1], out button))
            Engine.Frame(KeyCode.None, false, button);
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out key))
            Engine.Frame(key, false, 0);
        else
            return "commands: wait SECONDS, click, click N, key Escape, quit\n";
        return Engine.ScreenText();
    }

    static void Prototype()
    {
        // Prefab takes the object out of the scene, so this PlayerInterface gets no Awake, Start
        // or Update; only copies that Instantiate makes of it run.
        GameObject player = Engine.Prefab("Player");
        player.AddComponent<PlayerInterface>();
        new GameObject("PlayerManager").AddComponent<PlayerManager>().playerPrefab = player.transform;
    }

    static void Game()
    {
        // GUIManager shares this object, whose name GUIManager.Start looks up to reach
        // GameManager.
        GameObject manager = new GameObject("GameManager");
        GUIManager gui = manager.AddComponent<GUIManager>();
        gui.darkPixel = Blank("darkPixel");
        GameManager game = manager.AddComponent<GameManager>();
        game.gui = gui;

        GameObject missile = Engine.Prefab("Missile");
        // With a Renderer, each copy is listed on the screen with its position and alpha; the
        // prefab itself, outside the scene, never is.
        missile.AddComponent<Renderer>();
        Missile m = missile.AddComponent<Missile>();
        m.fadeSpeed = 2;
        m.curvy = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        game.missilePrefab = missile.transform;
        GameObject explosion = Engine.Prefab("Explosion");
        explosion.AddComponent<Renderer>();
        game.explosionPrefab = explosion.transform;

        for (int i = 0; i < 3; i++)
        {
            Player player = new GameObject("Player " + i).AddComponent<Player>();
            player.id = i;
            // AddComponent gives Country's List fields empty lists, so the Add calls below work
            // without creating them.
            player.country = player.gameObject.AddComponent<Country>();
            // Player i launches from (20i, 1, 0) and is hit at (20i, 5, 0); the explosion test
            // expects Player 1's at (20, 5, 0).
            player.country.positionLaunch.Add(Point("Launch " + i, new Vector3(i * 20, 1, 0)));
            player.country.positionHit.Add(Point("Hit " + i, new Vector3(i * 20, 5, 0)));
            game.Players.Add(player);
        }

        GameObject alarm = new GameObject("Alarm");
        GlowWhenLow glow = alarm.AddComponent<GlowWhenLow>();
        glow.glowingRed = Blank("glowingRed");
        glow.glowingAtTimeLeft = 10;
        alarm.AddComponent<AudioSource>();
    }

    // Missing art: a blank placeholder texture.
    static Texture2D Blank(string name)
    {
        // Only the name matters: GUI.DrawTexture prints it with the colour's alpha.
        Texture2D texture = new Texture2D(1, 1);
        texture.name = name;
        return texture;
    }

    static Transform Point(string name, Vector3 position)
    {
        Transform point = new GameObject(name).transform;
        point.position = position;
        return point;
    }
}
