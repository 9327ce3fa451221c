using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

//each test loads the level of example/Program.cs and plays it as the player would
public class GameTests
{
    TurtleController turtle = Program.Load();
    StringWriter output = new StringWriter();

    public GameTests() => Console.SetOut(output);

    static GameObject Find(string name) => GameObject.all.Find(o => o.name == name);
    static Vector3 At(string name) => Find(name).transform.position;
    bool Anim(string name) => turtle.GetComponent<Animator>().GetBool(name);

    [Fact]
    public void WalksAlongItsFacing()
    {
        Program.Run("60 Horizontal=1");
        Assert.Equal(5, At("Turtle").x, 1);
        Assert.True(Anim("Walking"));
        Program.Run("Mouse_X=90");
        Program.Run("30 Vertical=1");
        Assert.Equal(7.5, At("Turtle").x, 1);
        Assert.Equal(0, At("Turtle").z, 1);
        Program.Run("");
        Assert.False(Anim("Walking"));
    }
}
