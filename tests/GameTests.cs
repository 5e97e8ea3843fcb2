/*
 * Runs the game through the same text commands as Program.Main and checks either the state of
 * objects found by name or the lines the scripts print. xUnit builds a new GameTests for each
 * test, and its constructor points Console output at a fresh StringWriter before reloading the
 * scene. As a result, Printed holds only what Load and that test's frames wrote. Turn and Solve
 * are shared command sequences: Turn drags the valve round through mouse positions on a circle,
 * and Solve plays the console's steps after the first.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

// The engine stand-in's state is static, so all tests sit in this one class and each loads the scene anew.
public class GameTests
{
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        Console.SetOut(output);
        Program.Load();
    }

    static void Play(params string[] lines) => Array.ForEach(lines, Program.Play);

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    string[] Printed() => output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);

    // Drags the valve round from one angle to another, 45 degrees a frame.
    static void Turn(int from, int to)
    {
        // The step comes before each play, so the first drag is at from + 45 and the last exactly
        // at to; to - from must be a multiple of 45, or a never equals to. For example, a = 45
        // plays "mouse 71 71" (100 sin 45° rounded) and a = 90 plays "mouse 100 0".
        for (int a = from; a != to; Play($"mouse {100 * Math.Sin(a * Math.PI / 180):0} {100 * Math.Cos(a * Math.PI / 180):0}", "drag Valve"))
        {
            a += Math.Sign(to - from) * 45;
        }
    }

    // The console's sequence after its first step (the button pressed).
    static void Solve()
    {
        // "mouse 0 100" is the point at angle 0, where Turn starts, so the valve is grabbed there.
        Play("up Button", "mouse 0 100", "down Valve");
        Turn(0, 360);
        // Three drags bring the lever to its 45-degree maxRotation, as the lever test checks,
        // which sends LeverUp.
        Play("mouse 0 0", "down Lever", "mouse 0 150", "drag Lever", "drag Lever", "drag Lever");
    }

    [Fact]
    public void ButtonSendsDownAndUpAndSetsItsAnimator()
    {
        Play("down Button");
        Assert.True(Get<Animator>("Button").GetBool("ButtonPressed"));
        Play("up Button");
        Assert.False(Get<Animator>("Button").GetBool("ButtonPressed"));
        Assert.Equal(new[] { "ButtonDown", "-- good input", "ButtonUp", "-- good input" }, Printed());
    }

    [Fact]
    public void ValveSendsClockwiseAfterAFullTurn()
    {
        Play("mouse 0 100", "down Valve");
        Turn(0, 315);
        // Seven drags reach 315 degrees and print nothing; only the eighth, completing the turn,
        // prints Clockwise.
        Assert.Empty(Printed());
        Turn(315, 360);
        Assert.Equal("Clockwise", Printed()[0]);
    }

    [Fact]
    public void LeverTurnsWithTheMouseAndSendsLeverUpAtItsLimit()
    {
        Play("mouse 0 0", "down Lever", "mouse 0 150", "drag Lever", "drag Lever", "drag Lever");
        Assert.Equal(45, Get<Lever>("Lever").transform.localEulerAngles.y, 3);
        Assert.Equal("LeverUp", Printed()[0]);
    }

    [Fact]
    public void ConsoleIsSolvedByItsSequenceAndKeepsItsLightOn()
    {
        Play("down Button");
        Solve();
        // Six frames move Time.time on by about 0.6 seconds, past the half-second blink.
        Play("", "", "", "", "", "");
        Assert.True(Get<MachineState>("Console").solved && Get<MachineState>("Console").statusLight.activeSelf);
    }

    [Fact]
    public void ConsoleBlinksHalfASecondRestartsOnAWrongInputAndIgnoresInputOnceSolved()
    {
        GameObject light = Get<MachineState>("Console").statusLight;
        Play("down Button", "", "", "");
        Assert.True(light.activeSelf);
        Play("", "");
        Assert.False(light.activeSelf);
        // The earlier down already passed step one, so this down is wrong: it prints oops and
        // restarts, and the next down counts as step one again.
        Play("down Button", "down Button");
        Assert.Equal(new[] { "-- oops ---------", "ButtonDown", "-- good input" }, Printed().TakeLast(3));
        Solve();
        Play("down Button");
        Assert.Equal("ButtonDown", Printed().Last());
    }

    [Fact]
    public void LeverSendsOnceAtALimitAgainOnlyAfterComingBackAndStaysWithinItsLimits()
    {
        Play("mouse 0 0", "down Lever", "mouse 0 150", "drag Lever", "drag Lever", "drag Lever", "drag Lever");
        // The four drags before sent a single LeverUp; moving back down and up again sends the
        // second, and the seven drags down reach LeverDown.
        Play("mouse 0 -150", "drag Lever", "mouse 0 150", "drag Lever", "mouse 0 -150");
        Play(Enumerable.Repeat("drag Lever", 7).ToArray());
        Assert.Equal(new[] { "LeverUp", "LeverUp", "LeverDown" }, Printed().Where(l => l.StartsWith("Lever")));
        // -45 reads as 315 because eulerAngles wraps angles into 0 to 360.
        Assert.Equal(315, Get<Lever>("Lever").transform.localEulerAngles.y, 3);
    }

    [Fact]
    public void ValvePartialTurnsDoNotCarryOverAndTurningBackSendsCounterclockwise()
    {
        Play("mouse 0 100", "down Valve");
        Turn(0, 270);
        Play("down Valve");
        Turn(270, 360);
        Assert.Empty(Printed());
        Play("down Valve");
        Turn(360, 0);
        Assert.Equal("Counterclockwise", Printed()[0]);
    }

    [Fact]
    public void ManualShowsWithFAndTurnsPages()
    {
        Play("key F", "rclick");
        Assert.Equal("page2", Get<Image>("Manual").sprite.name);
        Play("click", "key F");
        Assert.Equal("page1", Get<Image>("Manual").sprite.name);
        Assert.False(Get<Animator>("Manual").GetBool("manualUp"));
    }

    [Fact]
    public void ManualPagesTurnOnlyWhileUpWithinThePagesAndFIsBlockedAtAConsole()
    {
        // The first right click comes while the manual is down and turns no page.
        Play("rclick", "key F", "rclick");
        Assert.Equal("page2", Get<Image>("Manual").sprite.name);
        Play("rclick", "rclick", "click", "click", "click");
        Assert.Equal("page1", Get<Image>("Manual").sprite.name);
        // Focusing the console lowers the manual and blocks F, so it stays down.
        Play("enter Console", "click", "key F");
        Assert.False(Get<Animator>("Manual").GetBool("manualUp"));
    }

    [Fact]
    public void EscapeHidesAndShowsThePauseCanvas()
    {
        Play("key Escape");
        Assert.Null(GameObject.Find("PauseCanvas"));
        Play("key Escape");
        Assert.NotNull(GameObject.Find("PauseCanvas"));
    }

    [Fact]
    public void FirstClickHidesTheStartScreen()
    {
        Play("click");
        Assert.Null(GameObject.Find("StartScreen"));
    }

    [Fact]
    public void DeathZoneReloadsTheSceneWhenThePlayerAloneTouchesIt()
    {
        GameObject button = GameObject.Find("Button");
        // A collision from any transform but the player's leaves the scene as it is, so Find still
        // returns the same Button.
        GameObject.Find("DeathZone").SendMessage("OnCollisionEnter", new Collision { transform = button.transform });
        Assert.Same(button, GameObject.Find("Button"));
        Play("hit DeathZone");
        Assert.NotSame(button, GameObject.Find("Button"));
    }

    [Fact]
    public void ClickAtAConsoleFocusesItAndWGivesTheControlsBack()
    {
        Play("key F", "enter Console", "click");
        Play(Enumerable.Repeat("", 16).ToArray());
        Assert.False(Get<CharacterController>("FPSController").enabled || Get<FirstPersonController>("FPSController").enabled);
        Assert.True(Cursor.visible && Cursor.lockState == CursorLockMode.None);
        Assert.False(Get<ManualControl>("Manual").manualAllowed || Get<Animator>("Manual").GetBool("manualUp"));
        // The console sits at the origin, so the focused position equals consolePositionOffset (0,
        // 1, -3).
        Assert.Equal("(0, 1, -3)", GameObject.Find("FPSController").transform.position.ToString());
        Play("key W");
        Assert.True(Get<CharacterController>("FPSController").enabled && Get<FirstPersonController>("FPSController").enabled);
        Assert.True(Get<ManualControl>("Manual").manualAllowed);
    }

    [Fact]
    public void ClickFocusesOnlyAConsoleStillNearAndRightClickLeavesIt()
    {
        CharacterController controller = Get<CharacterController>("FPSController");
        // Clicks made away from the console, and after leaving it, focus nothing.
        Play("click", "enter Console", "exit Console", "click");
        Assert.True(controller.enabled);
        Play("enter Console", "click");
        Assert.False(controller.enabled);
        Play("rclick");
        Assert.True(controller.enabled);
    }
}
