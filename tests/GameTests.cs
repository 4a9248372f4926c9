/*
 * Tests that drive the game through the console host in Program, as a player would: they store a
 * starting level, rebuild the scene, type drag and tap commands and check the printed screen, the
 * captured sound lines and MainPole's fields. Drag turns board squares into screen pixels, and Row
 * and Screen cut the printed text back into board rows. Tests run one at a time because they share
 * the scene, Input and PlayerPrefs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the engine's scene, Input and PlayerPrefs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    static MainPole Main
    {
        // Looks the component up by its type name, so the camera must carry exactly a component of
        // class MainPole.
        get { return (MainPole) GameObject.Find("Main Camera").GetComponent("MainPole"); }
    }

    static void Load(int level)
    {
        // The level is stored under LastLevel before the scene is rebuilt; the tests then expect
        // that level on the screen.
        PlayerPrefs.SetInt("LastLevel", level);
        Program.LoadScene();
    }

    /// <summary>
    /// Runs a command through the start and returns what it printed (the sounds).
    /// </summary>
    static string Run(string command)
    {
        var output = new StringWriter();
        // Console output is not restored afterwards, so only what this command prints is returned:
        // one "sound: NAME" line per AudioSource.Play.
        Console.SetOut(output);
        Program.Command(command);
        return output.ToString();
    }

    /// <summary>
    /// Drags over squares i1..i2, j1..j2, from the bottom left corner to the top right one.
    /// </summary>
    static string Drag(int i1, int j1, int i2, int j2)
    {
        // The camera is 480 by 800 pixels with orthographic size 4, so one pixel is 0.01 units,
        // and square (i, j) is centred at pixel (16 + 50i, 300 + 50j). Each square is 50 pixels
        // wide, so the ±25 reaches its edges: Drag(1, 1, 3, 2) sends "drag 41 325 191 425".
        return Run("drag " + (16 + 50 * i1 - 25) + " " + (300 + 50 * j1 - 25) + " " + (16 + 50 * i2 + 25) + " " + (300 + 50 * j2 + 25));
    }

    static string[] Screen()
    {
        return Program.Screen().Split('\n');
    }

    /// <summary>
    /// Row j of the board (false) or of the target (true), # for on.
    /// </summary>
    static string Row(int j, bool target = false)
    {
        return Screen()[13 - j].Substring(target ? 11 : 0, 10);
    }

    [Fact]
    public void LoadingShowsTheSavedLevel()
    {
        Load(2);

        Assert.Equal("level 2", Screen()[0]);
        Assert.Equal("operations: [+] *", Screen()[1]);
        Assert.Equal(SelectMode.add, Main.TSelectMode);
        for (int j = 0; j < 10; j++)
            Assert.Equal(GlobalStatic.Levels[2].Substring(j * 10, 10).Replace('1', '#').Replace('0', '.'), Row(j, true));
        Assert.Equal("..........", Row(4));
    }

    [Fact]
    public void DragAfterTheLastOperationChangesNothing()
    {
        Load(0);
        Drag(0, 0, 1, 1);
        var board = Program.Screen();

        // An empty string means no Click sound, so nothing was applied.
        Assert.Equal("", Drag(0, 0, 5, 5));
        Assert.Equal(board, Program.Screen());
        Assert.Equal(1, Main.CurrenDoIndex);
        Assert.Equal(0, PlayerPrefs.GetInt("LastLevel", -1));
    }

    [Fact]
    public void ResetReloadsTheSavedLevelAndLeavesNoOldSquares()
    {
        Load(1);
        var fresh = Program.Screen();
        Drag(0, 0, 3, 3);

        Run("tap Reset");
        Run("tap Reset");

        Assert.Equal(fresh, Program.Screen());
        Assert.Equal(SelectMode.add, Main.TSelectMode);
        // 101 squares are the 100 clones plus the Kvadrat prefab, and 3 markers are level 1's two
        // operations plus the Do prefab.
        Assert.Equal(101, UnityEngine.Object.FindObjectsOfType(typeof(KvodratSCR)).Length);
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType(typeof(DUeScr)).Length);
    }

    [Fact]
    public void TappingTheBannerHidesItAndLoadsTheNextLevel()
    {
        Load(0);
        var before = Program.Screen();
        // The banner's collider starts disabled, so this tap must change nothing.
        Run("tap Congratulation");
        Assert.Equal(before, Program.Screen());

        Drag(2, 3, 6, 6);
        Assert.Contains("Congratulation!", Program.Screen());
        Run("tap Congratulation");

        var after = Program.Screen();
        // Rebuilding from the saved value gives the same screen, which shows that the banner tap
        // saved level 1.
        Program.LoadScene();
        Assert.Equal(Program.Screen(), after);
        Assert.StartsWith("level 1\noperations: [+] -", after);
    }

    [Fact]
    public void DragAppliesTheActiveOperationAndActivatesTheNext()
    {
        Load(1);

        Assert.Equal("sound: Click\n", Drag(1, 1, 3, 2));

        Assert.Equal("..........", Row(3));
        Assert.Equal(".###......", Row(2));
        Assert.Equal(".###......", Row(1));
        Assert.Equal("..........", Row(0));
        Assert.Equal("operations: + [-]", Screen()[1]);
        Assert.Equal(SelectMode.sub, Main.TSelectMode);
    }

    [Fact]
    public void FinishShowsTheBannerAndSavesTheNextLevelOnlyOnAMatch()
    {
        Load(2);
        Drag(1, 1, 5, 5);
        // Adding squares 1 to 5 and xoring 4 to 8 matches level 2's target, where the overlap 4 to
        // 5 is off.
        Assert.Equal("sound: Click\nsound: Finish\n", Drag(4, 4, 8, 8));
        Assert.Contains("Congratulation!", Program.Screen());
        // Level 2 is MaxLevel, so the test expects the saved next level to wrap to 0.
        Assert.Equal(0, PlayerPrefs.GetInt("LastLevel", -1));

        Load(1);
        Drag(2, 2, 7, 7);
        // Subtracting only 3 to 5 leaves column and row 6 of the frame's inside on, so there is no
        // match.
        Assert.Equal("sound: Click\n", Drag(3, 3, 5, 5));
        Assert.DoesNotContain("Congratulation!", Program.Screen());
        Assert.Equal(1, PlayerPrefs.GetInt("LastLevel", -1));
    }

    [Fact]
    public void UndoStepsBackOneOperationThenReloads()
    {
        Load(1);
        Drag(2, 2, 7, 7);
        var afterAdd = Program.Screen();
        Drag(3, 3, 5, 5);

        Run("tap Undo");
        Assert.Equal(afterAdd, Program.Screen());
        Assert.Equal(SelectMode.sub, Main.TSelectMode);

        Run("tap Undo");
        Assert.Equal("..........", Row(4));
        Assert.Equal("operations: [+] -", Screen()[1]);
        Assert.Equal(SelectMode.add, Main.TSelectMode);

        var fresh = Program.Screen();
        var square = GameObject.Find("Kvadrat(Clone)");
        Run("tap Undo");
        // A third undo at the start is expected to rebuild the squares as new objects, not keep
        // the old ones.
        Assert.NotSame(square, GameObject.Find("Kvadrat(Clone)"));
        Assert.Equal(fresh, Program.Screen());
    }

    [Fact]
    public void MuteTogglesItsSpriteAndSilencesTheSounds()
    {
        Load(0);

        Run("tap Mute");
        Assert.Equal("mute: SoundOff", Screen()[2]);
        Assert.Equal("", Drag(2, 3, 6, 6));
        Assert.Contains("Congratulation!", Program.Screen());

        Run("tap Mute");
        Assert.Equal("mute: SoundOn", Screen()[2]);
    }

    [Fact]
    public void ModesSetClearAndFlip()
    {
        Load(1);
        Drag(0, 0, 3, 0);
        Assert.Equal("####......", Row(0));
        Drag(2, 0, 5, 0);
        Assert.Equal("##........", Row(0));

        Load(2);
        Drag(0, 0, 3, 0);
        Drag(2, 0, 5, 0);
        // Add then xor: squares 2 and 3 are covered by both drags and turn off again.
        Assert.Equal("##..##....", Row(0));
    }

    [Fact]
    public void DragInAnyDirectionSelectsTheSameRectangle()
    {
        foreach (var drag in new[] { "41 325 191 425", "191 425 41 325", "41 425 191 325", "191 325 41 425" })
        {
            Load(0);
            Run("drag " + drag);
            Assert.Equal("..........", Row(3));
            Assert.Equal(".###......", Row(2));
            Assert.Equal(".###......", Row(1));
            Assert.Equal("..........", Row(0));
        }
    }

    [Fact]
    public void EmptyDragUsesNoOperation()
    {
        Load(1);

        // Pixels 45 to 60 lie between square 0's centre at 16 and square 1's centre at 66, and the
        // test expects such a drag to use no operation.
        Assert.Equal("", Run("drag 45 330 60 360"));
        Assert.Equal("operations: [+] -", Screen()[1]);
        Assert.Equal(0, Main.CurrenDoIndex);
    }
}
