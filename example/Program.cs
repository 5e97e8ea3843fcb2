// Does Unity's part: sets up the scene "MainMainScene" in code and plays one frame for each line
// of standard input (the commands are in README.md).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Builds the game's scene by hand and drives the engine loop with one frame per line of text. Main
/// calls Load once, which registers SetUp under the scene's name, loads it and plays a first frame,
/// so the scripts start before any command. Each input line then goes to Play, which sets input or
/// sends a message straight to an object found by name, and then plays a frame. The names given in
/// SetUp are the ones the commands, Show and the tests look up, so renaming an object there breaks
/// them.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Load();
        // Stops at end of input, where ReadLine gives null; an empty line still plays a frame.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Play(line);
        }
    }

    // Loads the scene and plays its first frame, before any input.
    public static void Load()
    {
        // Must be registered before LoadScene, which looks the name up in scenes; LoadScene also
        // empties GameObject.all first, so SetUp always builds on an empty world.
        SceneManager.scenes["MainMainScene"] = SetUp;
        SceneManager.LoadScene("MainMainScene");
        Engine.PlayFrame();
    }

    static void SetUp()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        GameObject manual = new GameObject("Manual");
        manual.AddComponent<Animator>();
        ManualControl manualControl = manual.AddComponent<ManualControl>();
        manualControl.pages = new[] { new Sprite { name = "page1" }, new Sprite { name = "page2" }, new Sprite { name = "page3" } };
        manualControl.manualAllowed = true;
        manual.AddComponent<Image>().sprite = manualControl.pages[0];

        GameObject player = new GameObject("FPSController");
        player.transform.position = new Vector3(5, 0, -10);
        player.transform.localEulerAngles = new Vector3(0, 90, 0);
        player.AddComponent<CharacterController>();
        player.AddComponent<FirstPersonController>();
        PlayerInteraction interaction = player.AddComponent<PlayerInteraction>();
        interaction.childCam = Child("Camera", player);
        interaction.childCam.AddComponent<Camera>();
        interaction.consolePositionOffset = new Vector3(0, 1, -3);
        interaction.consoleFocusSpeed = 5;
        interaction.manual = manualControl;

        GameObject console = new GameObject("Console");
        // The enter and exit commands hand this Collider to the player's trigger handlers; without
        // it they would pass null.
        console.AddComponent<Collider>();
        MachineState machine = console.AddComponent<MachineState>();
        machine.statusLight = Child("StatusLight", console);
        machine.statusLight.SetActive(false);
        // The second number of each step matches the id given to the controls below (Button 1,
        // Valve 2, Lever 3), and the tests' Solve plays the steps in this order.
        machine.sequence.Add(new InteractionState(Interaction.ButtonDown, 1));
        machine.sequence.Add(new InteractionState(Interaction.ButtonUp, 1));
        machine.sequence.Add(new InteractionState(Interaction.Clockwise, 2));
        machine.sequence.Add(new InteractionState(Interaction.LeverUp, 3));

        Chnopf button = Child("Button", console).AddComponent<Chnopf>();
        button.id = 1;
        button.anim = button.gameObject.AddComponent<Animator>();
        Valve valve = Child("Valve", console).AddComponent<Valve>();
        valve.id = 2;
        valve.maxSpeed = 90;
        Lever lever = Child("Lever", console).AddComponent<Lever>();
        lever.id = 3;
        lever.minRotation = -45;
        lever.maxRotation = 45;

        new GameObject("StartScreen").AddComponent<StartScreen>();
        new GameObject("PauseMenu").AddComponent<PausedScreen>().canvas = new GameObject("PauseCanvas");
        new GameObject("DeathZone").AddComponent<DeathZone>();
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    // One line of input is one frame; "show" plays none.
    public static void Play(string line)
    {
        // Splitting an empty line gives one empty word, which matches no case, so the line just
        // plays a frame.
        string[] w = line.Split(' ');
        GameObject player = GameObject.Find("FPSController");
        // Null when no active object has that name; the commands that use target then throw.
        GameObject target = w.Length > 1 ? GameObject.Find(w[1]) : null;
        switch (w[0])
        {
            case "show":
                Show();
                return;
            case "click":
            case "rclick":
                // click sets index 0 and rclick index 1; PlayFrame clears both after the frame.
                Input.mouseButtonsDown[w[0] == "click" ? 0 : 1] = true;
                break;
            case "key":
                // The word must be a KeyCode name in exact case, such as F or Escape; PlayFrame
                // empties the set after the frame.
                Input.keys.Add(Enum.Parse<KeyCode>(w[1]));
                break;
            case "mouse":
                // Unlike keys and clicks, the position is not cleared and holds until the next
                // mouse line.
                Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0);
                break;
            case "down":
            case "drag":
                target.SendMessage(w[0] == "down" ? "OnMouseDown" : "OnMouseDrag");
                break;
            case "up":
                target.SendMessage("OnMouseUpAsButton");
                break;
            case "enter":
            case "exit":
                player.SendMessage(w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", target.GetComponent<Collider>());
                break;
            case "hit":
                target.SendMessage("OnCollisionEnter", new Collision { transform = player.transform });
                break;
        }
        Engine.PlayFrame();
    }

    static void Show()
    {
        // Objects come in creation order; inactive ones and those under an inactive parent are
        // left out.
        foreach (GameObject g in GameObject.all.Where(g => g.activeInHierarchy))
        {
            // Appends " X off" for each disabled behaviour, the sprite name of each Image and
            // name=value for each Animator bool; a disabled CharacterController, for example, adds
            // " CharacterController off".
            Console.WriteLine($"{g.name} at {g.transform.position} angles {g.transform.localEulerAngles}"
                + string.Concat(g.components.OfType<Behaviour>().Where(b => !b.enabled).Select(b => $" {b.GetType().Name} off"))
                + string.Concat(g.components.OfType<Image>().Select(i => $" sprite {i.sprite.name}"))
                + string.Concat(g.components.OfType<Animator>().SelectMany(a => a.bools).Select(p => $" {p.Key}={p.Value}")));
        }
        Console.WriteLine($"cursor {Cursor.lockState} visible {Cursor.visible}");
    }
}
