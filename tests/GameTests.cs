/*
 * xUnit tests that rebuild the example level for each test and drive it with Program.Run input
 * lines, then check positions, animator flags, counters and console output. Engine, input and
 * object lists are all static, so each test relies on Load resetting them before it plays. The
 * numbers in the asserts come from frame counts: a frame is 1/60 s, and the walking asserts imply
 * 5 units a second, so 60 frames move the turtle 5.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

//each test loads the level of example/Program.cs and plays it as the player would
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this initializer reloads the level before each test.
    /// </summary>
    TurtleController turtle = Program.Load();
    StringWriter output = new StringWriter();

    /// <summary>
    /// Redirecting the console lets Lines read what speakers and scene loads printed.
    /// </summary>
    public GameTests() => Console.SetOut(output);

    static GameObject Find(string name) => GameObject.all.Find(o => o.name == name);
    static Vector3 At(string name) => Find(name).transform.position;
    bool Anim(string name) => turtle.GetComponent<Animator>().GetBool(name);
    /// <summary>
    /// Lines keeps the order of printing, so the asserts check sequences as well as counts.
    /// </summary>
    string[] Lines(string start) => output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith(start)).ToArray();

    [Fact]
    public void WalksAlongItsFacing()
    {
        Program.Run("60 Horizontal=1");
        Assert.Equal(5, At("Turtle").x, 1);
        Assert.True(Anim("Walking"));
        Program.Run("Mouse_X=90");
        Program.Run("30 Vertical=1");
        // After Mouse_X=90, 30 frames of Vertical add 2.5 along x, not z, so forward now points
        // along x.
        Assert.Equal(7.5, At("Turtle").x, 1);
        Assert.Equal(0, At("Turtle").z, 1);
        Program.Run("");
        Assert.False(Anim("Walking"));
    }

    [Fact]
    public void JumpsOnceAndLands()
    {
        Program.Run("Space");
        Program.Run("30");
        Assert.True(At("Turtle").y > 3);
        Assert.True(Anim("Jumping"));
        var body = turtle.GetComponent<Rigidbody>();
        var rising = body.velocity.y;
        Program.Run("Space");
        // One frame later only gravity has acted, so the velocity dropped by about 9.81/60 and the
        // second Space gave no new jump.
        Assert.True(body.velocity.y < rising);
        Program.Run("120");
        Assert.False(Anim("Jumping"));
        // Resting on the ground's top at y 0, the 1-high box is centred at 0.5.
        Assert.Equal(0.5, At("Turtle").y, 2);
    }

    [Fact]
    public void CollectsEachMushroomOnceAndLightsTheHaloAtTwo()
    {
        // 36 frames at 5 a second bring the turtle to z 3, where Mushroom1 stands.
        Program.Run("36 Vertical=1");
        Assert.Equal(1, turtle.shrooms);
        Assert.False(Find("Mushroom1").activeSelf);
        Assert.False(turtle.GetComponent<Behaviour>().enabled);
        // 180 more frames reach z 18, past Mushroom2 at 14.
        Program.Run("180 Vertical=1");
        Assert.Equal(2, turtle.shrooms);
        Assert.True(turtle.GetComponent<Behaviour>().enabled);
    }

    [Fact]
    public void ReturnEndsTheLevelOnlyNearTheTotemWithTwoMushrooms()
    {
        Program.Run("132 Vertical=1"); //14 from the totem, one mushroom
        Program.Run("Return");
        Program.Run("48 Vertical=1");
        Program.Run("72 Vertical=-1"); //two mushrooms, 16 from the totem
        Program.Run("Return");
        Assert.Equal(-1, SceneManager.loadedScene);
        // 24 frames bring it back to z 11, 14 from the totem at z 25, as in the first try, now
        // with two mushrooms.
        Program.Run("24 Vertical=1");
        Program.Run("Return");
        Assert.Equal(1, SceneManager.loadedScene);
    }

    [Fact]
    public void LavaEndsTheLevel()
    {
        // 120 frames reach x -10, the edge of the lava box spanning x -20 to -10.
        Program.Run("120 Horizontal=-1");
        Assert.Equal(1, SceneManager.loadedScene);
    }

    [Fact]
    public void MusicChangesAtTwoMushroomsOrFallsSilent()
    {
        Program.Run("216 Vertical=1");
        Assert.Equal(new[] { "Music plays Level", "Music stops", "Music plays Garbage" }, Lines("Music"));
        // The StringWriter still holds the first run's lines, so it is cleared before the second
        // run is read.
        Program.Load();
        Program.Set(Find("Music").GetComponent<BackgroundNoise>(), "clip2", null);
        output.GetStringBuilder().Clear();
        Program.Run("216 Vertical=1");
        Assert.Equal(new[] { "Music plays Level", "Music stops" }, Lines("Music"));
    }

    [Fact]
    public void PeacefulClipPlaysOnceWithin30OfTheGoal()
    {
        // 60 frames reach z 5, 30 from the goal at z 35; 30 more reach z 7.5.
        Program.Run("60 Vertical=1");
        Assert.Equal(new[] { "Ambience plays Tense" }, Lines("Ambience"));
        Program.Run("30 Vertical=1");
        Program.Run("60");
        Assert.Equal(new[] { "Ambience plays Tense", "Ambience stops", "Ambience plays Peace" }, Lines("Ambience"));
    }

    [Fact]
    public void RumbleShakesOnXAndRepeatsUntilTheTurtleIsNear()
    {
        Program.Run("30");
        var x = At("Shaker").x;
        Assert.InRange(x, -0.5f, 0.5f);
        // Only x shakes, within the magnitude of 0.5; y and z keep the Shaker's start.
        Assert.Equal(new Vector3(x, 3, -5), At("Shaker"));
        Program.Run("40");
        Assert.Equal(new Vector3(0, 3, -5), At("Shaker"));
        Find("Shaker").transform.position = new Vector3(10, 3, -5); //shakes around where it stands
        Program.Run("300");
        Assert.InRange(At("Shaker").x, 9.5f, 10.5f);
        Assert.Equal(2, Lines("Rumble plays").Length);
        // 72 frames reach z 6, 29 from the goal.
        Program.Run("72 Vertical=1");
        Program.Run("400");
        Assert.Equal(2, Lines("Rumble plays").Length);
    }

    [Fact]
    public void RaftSailsFromTheLogUntilNearTheDock()
    {
        Program.Run("");
        // One frame moves the raft from x 30 to 29.4, a step of 0.6.
        Assert.Equal(29.4, At("Raft").x, 3);
        Program.Run("200");
        // The dock is 80 away, and 200 steps of 0.6 would pass it, so the raft stopped once within
        // 20, less than one step inside.
        Assert.InRange(Vector3.Distance(At("Raft"), At("Dock")), 19.4f, 20);
        Assert.Equal(At("Raft").x, At("Deck").x);
    }

    [Fact]
    public void SquirtlesJumpInPlaceFacingTheTurtle()
    {
        Program.Run("20");
        var squirtle = Find("Squirtle1").transform;
        Assert.True(squirtle.position.y > 1);
        // From (-5, 15) toward the turtle at (0, 0) the yaw is Atan2(5, -15), about 161.6 degrees.
        Assert.Equal(161.6, squirtle.eulerAngles.y, 1);
        squirtle.position += new Vector3(2, 0, 2); //a push
        Program.Run("");
        // After the push, x and z return to the squirtle's start of -5 and 15.
        Assert.Equal(new Vector3(-5, squirtle.position.y, 15), squirtle.position);
    }

    [Fact]
    public void CameraFollowsAtItsDistanceAndAngle()
    {
        Program.Run("30 Horizontal=1");
        Assert.Equal(At("Turtle") + new Vector3(0, 5, 5), At("Camera"));
        Assert.Equal(new Vector3(0, 0, 45), Find("Camera").transform.eulerAngles);
    }

    [Fact]
    public void MushroomsSpinAndBobUpToOneAndAHalf()
    {
        Program.Run("150");
        var mushroom = Find("Mushroom1").transform;
        Assert.Equal(2, mushroom.position.y, 1);
        Program.Run("20");
        Assert.InRange(mushroom.position.y, 1.78f, 1.83f);
        // 170 frames in all give 85 degrees, which is 30 degrees a second.
        Assert.Equal(85, mushroom.eulerAngles.y, 1);
    }
}
