// The host's part, in place of a scene and the Unity player: lays out the level with the real scripts,
// feeds input lines to it as frames and prints what happens.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    static Behaviour halo;
    static Animator fade;
    static LevelChanger changer;

    public static void Main()
    {
        // Load builds the scene and returns the turtle's controller, whose shrooms count is
        // printed after each input line.
        var turtle = Load();
        var anim = turtle.GetComponent<Animator>();
        string line;
        // Input ends the loop, and so does a scene load: Engine.Reset sets loadedScene to -1 and
        // SceneManager.LoadScene sets it to the loaded index.
        while (SceneManager.loadedScene < 0 && (line = Console.ReadLine()) != null){
            Run(line);
            Console.WriteLine($"t={Time.time:F2} shrooms={turtle.shrooms} halo={halo.enabled} Walking={anim.GetBool("Walking")} Jumping={anim.GetBool("Jumping")}");
            foreach (var o in GameObject.all.Where(o => o.activeSelf))
                Console.WriteLine($"  {o.name} {o.transform.position}");
        }
    }

    //lays out the level as the editor would
    public static TurtleController Load()
    {
        // Reset empties the object list, coroutines, contacts and clock, so Load can be called
        // again for a fresh level, as the tests do.
        Engine.Reset();
        TurtleController.Instance = null; //the last scene's turtle is gone
        // Ground is on layer 8 and the log on layer 9, matching the masks 1<<8 and 1<<9 set below;
        // the ground's top is at y 0, where the turtle's 1-high box at y 0.5 starts.
        Make("Ground", 0, -0.5f, 10, 20, 1, 40).layer = 8;
        Make("Lava", -15, -0.5f, 10, 10, 1, 40, "Lava").AddComponent<LavaDeath>();
        var turtle = Make("Turtle", 0, 0.5f, 0, 1, 1, 1);
        turtle.AddComponent<Rigidbody>().mass = 5;
        turtle.AddComponent<Animator>();
        halo = turtle.AddComponent<Behaviour>();
        var levelChanger = Make("LevelChanger", 0, 0, 0);
        fade = levelChanger.AddComponent<Animator>();
        changer = levelChanger.AddComponent<LevelChanger>();
        var controller = turtle.AddComponent<TurtleController>();
        Set(controller, "totem", Make("Totem", 0, 1, 25), "levelChanger", levelChanger, "halo", halo,
            "groundLayer", (LayerMask)(1 << 8), "logLayer", (LayerMask)(1 << 9));
        for (int i = 1; i <= 2; i++){
            // 11*i-8 places the mushrooms at z 3 and 14.
            var mushroom = Make("Mushroom" + i, 0, 0.5f, 11 * i - 8, 1, 3, 1, "Mushroom");
            mushroom.GetComponent<Collider>().isTrigger = true;
            mushroom.AddComponent<MushroomCollectable>();
        }
        Set(Make("Camera", 0, 5, 5).AddComponent<ThirdPersonCamera>(), "target", turtle);
        var music = Make("Music", 0, 0, 0);
        Set(music.AddComponent<BackgroundNoise>(), "source", music.AddComponent<AudioSource>(),
            "clip", new AudioClip { name = "Level" }, "clip2", new AudioClip { name = "Garbage" });
        var goal = Make("Goal", 0, 0, 35);
        var ambience = Make("Ambience", 0, 0, 0);
        ambience.AddComponent<AudioSource>();
        Set(ambience.AddComponent<DelayPlay>(), "clipTense", new AudioClip { name = "Tense" },
            "clipPeace", new AudioClip { name = "Peace" }, "target", goal);
        var rumble = Make("Rumble", 0, 0, 0);
        Set(rumble.AddComponent<Rumble>(), "source", rumble.AddComponent<AudioSource>(), "clip", new AudioClip { name = "Quake" },
            "cam", Make("Shaker", 0, 3, -5), "target", goal, "duration", 1f, "magnitude", 0.5f);
        Make("Log", 30, -0.5f, 50, 10, 1, 4, "Log").layer = 9;
        Set(Make("Raft", 30, 0.5f, 50, 1, 1, 1).AddComponent<RaftControl>(),
            "raft", Make("Deck", 30, 0.2f, 50), "dest", Make("Dock", -50, 0.5f, 50));
        for (int i = 1; i <= 2; i++){
            // 10*i-15 places the squirtles at x -5 and 5, both at z 15.
            var squirtle = Make("Squirtle" + i, 10 * i - 15, 0.5f, 15, 1, 1, 1);
            squirtle.AddComponent<Rigidbody>().mass = 20;
            squirtle.AddComponent<SquirtleSquad>();
        }
        return controller;
    }

    //one input line: an optional frame count, Name=value axes and Space or Return
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        int frames = 1;
        // A leading integer is the frame count, so "60 Horizontal=1" holds that axis for 60
        // frames; a line without one runs one frame.
        if (words.Count > 0 && int.TryParse(words[0], out var count)){
            frames = count;
            words.RemoveAt(0);
        }
        // Axes are cleared per line, so any axis the line doesn't name reads 0; Engine.Frame
        // clears keys after the first frame, so Space or Return acts once however many frames run.
        Input.axes.Clear();
        foreach (var word in words){
            var pair = word.Split('=');
            // Underscores stand for spaces, so Mouse_X=90 sets "Mouse X"; a non-number value makes
            // float.Parse throw, and a word that is neither a pair nor parsed as a KeyCode is
            // dropped.
            if (pair.Length == 2) Input.axes[pair[0].Replace('_', ' ')] = float.Parse(pair[1], CultureInfo.InvariantCulture);
            else if (Enum.TryParse(word, out KeyCode key)) Input.keysDown.Add(key);
        }
        // Frames stop early once a scene loads, so the rest of the line's frames are skipped.
        for (int f = 0; f < frames && SceneManager.loadedScene < 0; f++){
            Engine.Frame();
            //the fade clip's closing event
            if (fade.GetBool("FadeOut")) changer.animEnd();
        }
    }

    static GameObject Make(string name, float x, float y, float z, float sizeX = 0, float sizeY = 0, float sizeZ = 0, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, z);
        // Only a positive sizeX adds a collider, so objects made with the default sizes take part
        // in no contacts.
        if (sizeX > 0) o.AddComponent<Collider>().size = new Vector3(sizeX, sizeY, sizeZ);
        return o;
    }

    //sets the scripts' [SerializeField] fields, as the editor would
    public static void Set(object script, params object[] fields)
    {
        // GetField asks only for non-public instance fields, so a public or misspelled name gives
        // null and SetValue throws; an odd count throws on the missing value.
        for (int i = 0; i < fields.Length; i += 2)
            script.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
    }
}
