// The start: does Unity's part. It builds the scene, steps the player loop and turns typed lines
// into button presses, printing a status line after each.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Status reads GM, and Start is what sets it, so Start must run before Status or Run.
/// </summary>
public static class Program
{
    static GameManager GM;
    /// <summary>
    /// Quit stops the read loop in Main and the frame loop of "wait", and keeps Run from stepping
    /// one more frame once the application has quit.
    /// </summary>
    static bool Quit;

    /// <summary>
    /// Status reads each name here as a public GameObject field of GameManager by reflection, so
    /// every name must match such a field exactly. It shows a name only while that object is active
    /// in the hierarchy.
    /// </summary>
    static readonly string[] Shown = { "LoadingScreenLoader", "PauseMenu", "MissionsMenu", "ShopMenu", "WeaponsMenu", "SkillsMenu", "RealEstateMenu", "LeveledUp", "WalkingControls", "DrivingControls", "CombatControls", "MissionInfoButton", "MiniMap" };

    public static void Main()
    {
        // The handler is subscribed before the first frame runs, so a quit raised during that
        // frame is also seen.
        Application.quitting += () => Quit = true;
        Start();
        Console.WriteLine(Status());

        string Line;
        // The loop ends at the end of input, when ReadLine returns null, or once Quit is set.
        while (!Quit && (Line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(Line));
        }
    }

    public static GameManager Start()
    {
        GM = Scene.Build();
        Application.RunFrame();
        return GM;
    }

    /// <summary>
    /// Runs one typed line: "back", "wait S", or "Type.Method" with an optional whole number, which
    /// presses that button on the scene's component of that type. Then one frame runs.
    /// </summary>
    public static string Run(string Line)
    {
        string[] Words = Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float Seconds;

        if (Words.Length == 1 && Words[0] == "back")
        {
            Input.PressKey(KeyCode.Escape);
        }
        else if (Words.Length == 2 && Words[0] == "wait" && float.TryParse(Words[1], out Seconds))
        {
            // Frame counts from 1 while it stays below Seconds / deltaTime, and the shared frame
            // below adds one more. With a deltaTime of 0.5, "wait 2" runs 3 frames here plus 1
            // below, 2 seconds in all. "wait 1.2" runs 2 plus 1, so the time rounds up to whole
            // frames. Zero or a negative number runs only the shared frame.
            for (int Frame = 1; Frame < Seconds / Time.deltaTime && !Quit; Frame++)
            {
                Application.RunFrame();
            }
        }
        else
        {
            // Press returns null after it calls a method, even one that threw. It returns a
            // message when the line can't be matched, and then no frame runs and no status is
            // printed.
            string Error = Press(Words);
            if (Error != null)
            {
                return Error;
            }
        }

        if (!Quit)
        {
            Application.RunFrame();
        }
        return Status();
    }

    static string Press(string[] Words)
    {
        // An empty line gives no words and so no name parts, which falls through to the usage
        // message. "PopMenu.Button1" splits into the type name and the method name.
        string[] Name = Words.Length > 0 ? Words[0].Split('.') : new string[0];
        int Number = 0;
        if (Name.Length != 2 || Words.Length > 2 || (Words.Length == 2 && !int.TryParse(Words[1], out Number)))
        {
            return "Type \"Type.Method\", \"Type.Method N\", \"back\" or \"wait S\".";
        }

        // Types are matched by simple name among GameManager's assembly's Component types, and
        // Array.Find takes the first match.
        Type T = Array.Find(typeof(GameManager).Assembly.GetTypes(), Found => Found.Name == Name[0] && typeof(Component).IsAssignableFrom(Found));
        // This is the first object in Scene.Objects that holds the component, in build order,
        // hidden or not. For a type on several objects, the earliest built one is pressed.
        GameObject Holder = T == null ? null : Scene.Objects.Find(GO => GO.GetComponent(T) != null);
        Component Target = Holder == null ? null : Holder.GetComponent(T);
        MethodInfo Method = Target == null ? null : Target.GetType().GetMethod(Name[1], BindingFlags.Public | BindingFlags.Instance);
        object[] Arguments = Words.Length == 2 ? new object[] { Number } : new object[0];
        // A method qualifies only with no parameters and no number given, or with exactly one int
        // parameter and a number given. "TutorialScript.NextStep 2" is refused because NextStep
        // takes no argument.
        if (Method == null || Method.ContainsGenericParameters || Method.GetParameters().Length != Arguments.Length || (Arguments.Length == 1 && Method.GetParameters()[0].ParameterType != typeof(int)))
        {
            return "No button " + Words[0] + (Words.Length == 2 ? " taking a number" : "") + " in the scene.";
        }

        try
        {
            // Reflection wraps an exception thrown by the method in TargetInvocationException.
            // Catching it here prints the message, and Run still steps a frame and prints the
            // status.
            Method.Invoke(Target, Arguments);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("Error: " + e.InnerException.Message);
        }
        return null;
    }

    public static string Status()
    {
        List<string> Open = new List<string>();
        foreach (string Name in Shown)
        {
            // activeInHierarchy counts an object under a hidden parent as hidden, even if the
            // object itself is active.
            if (((GameObject)typeof(GameManager).GetField(Name).GetValue(GM)).activeInHierarchy)
            {
                Open.Add(Name);
            }
        }
        if (GM.AI.gameObject.activeSelf)
        {
            Open.Add("ArrowIndicator");
        }
        foreach (GameObject Label in GM.PooledLabelArray)
        {
            if (Label.activeSelf)
            {
                Open.Add("label \"" + Label.GetComponent<UILabel>().text + "\"");
            }
        }
        ShopScript Shop = GM.ShopMenu.GetComponent<ShopScript>();
        // If both tabs are active, tab 1 is reported.
        if (Shop.Tab1.activeInHierarchy || Shop.Tab2.activeInHierarchy)
        {
            Open.Add("shop tab " + (Shop.Tab1.activeInHierarchy ? 1 : 2));
        }
        if (GM.SkillsMenu.activeSelf)
        {
            Open.Add("skills: level " + GM.SkillMenuLevelLabel.text + ", health " + GM.SkillMenuHealthLabel.text + ", stamina " + GM.SkillMenuStaminaLabel.text + ", aiming " + GM.SkillMenuAimingLabel.text + ", skill points " + GM.SkillMenuSkillPointsLabel.text);
        }

        // The line starts with money, gold and the shown list, then appends the popup and tutorial
        // parts only while they are open.
        string Line = "$" + GM.MoneyLabel.text + " | gold " + GM.GoldBarLabel.text + " | shown: " + string.Join(", ", Open);
        if (GM.POPM.PopOpen)
        {
            Line += " | popup: \"" + GM.POPM.TextLabel.text.Replace("\n", " / ") + "\"";
            if (GM.POPM.Picture.gameObject.activeSelf)
            {
                Line += " picture " + GM.POPM.Picture.mainTexture.name;
            }
            Line += " [" + GM.POPM.Button1Label.text + "]" + (GM.POPM.Button2Label.gameObject.activeSelf ? " [" + GM.POPM.Button2Label.text + "]" : "");
        }
        if (GM.Tutorial)
        {
            Line += " | tutorial step " + GM.TUT.AtTutorialStep + ": \"" + GM.TUT.TutorialLabel.text.Replace("\n", " / ") + "\"";
        }
        // PlayerMovementMode is 1 on foot and 2 driving. The sprite name is that of the enter/exit
        // button.
        return Line + " | mission " + GM.CurrentMissionType + " | mode " + GM.PM.PlayerMovementMode + " (" + GM.EnterExitTexture.spriteName + ") | player at " + GM.PlayerCharacter.transform.position;
    }
}
