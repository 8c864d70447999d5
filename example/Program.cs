/*
 * Runs the app headlessly. It builds the main scene and advances it in fixed frames through Host.
 * After start-up and after each command it prints the current GUI screen and loaded level.
 * Commands act through the scene's own paths: SendMessage for button clicks, trackable status for
 * markers, and the Input mouse state for taps.
 */
using System;
using UnityEngine;

// Runs the main scene frame by frame and reads plain commands from standard input:
//   press <button>   show <marker>   hide <marker>   tap <x> <y>   frames <n>
public static class Program
{
    /// <summary>
    /// Each frame advances the scene by a fixed 1/30 s, whatever the real time taken.
    /// </summary>
    const float FrameTime = 1f / 30f;
    const int StepFrames = 10;      // a command is followed by a third of a second: a screen switch takes 0.3 s

    public static void Main(string[] args)
    {
        // The first argument, if any, sets the streaming assets folder.
        Application.streamingAssetsPath = args.Length > 0 ? args[0] : "StreamingAssets";
        MainScene.Build();
        // One frame first shows the state right after start-up; 30 more let start-up screen
        // switches finish.
        Run(1);
        Print();
        Run(StepFrames * 3);
        Print();

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            int step = StepFrames;
            // Example: "tap 10" has 2 words, fewer than 3, so it prints the usage.
            int needed = words[0] == "tap" ? 3 : 2;     // a command short of its words prints the usage
            // A short command is switched on the empty string, which reaches the default case.
            switch (words.Length >= needed ? words[0] : string.Empty)
            {
                case "press":
                    GameObject button = GameObject.Find(words[1]);
                    if (button == null)
                    {
                        Console.WriteLine("no button " + words[1] + " on screen");
                    }
                    else
                    {
                        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                case "show":
                case "hide":
                    // Markers are found by name with the "ImageTarget_" prefix, for example "show
                    // A" looks for ImageTarget_A.
                    GameObject target = GameObject.Find("ImageTarget_" + words[1]);
                    if (target == null)
                    {
                        Console.WriteLine("no marker " + words[1]);
                    }
                    else
                    {
                        // "show" sets TRACKED and "hide" sets NOT_FOUND.
                        target.GetComponent<TrackableBehaviour>().SetStatus(words[0] == "show" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                    }
                    break;
                case "tap":
                    // The button is held for exactly one frame and then released before the usual
                    // step frames run. A non-number throws FormatException, which nothing here
                    // catches.
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
                    Input.SetMouseButton(0, true);
                    Run(1);
                    Input.SetMouseButton(0, false);
                    break;
                case "frames":
                    // Replaces the usual 10 frames; zero or a negative count runs no frames.
                    step = int.Parse(words[1]);
                    break;
                default:
                    Console.WriteLine("commands: press <button>, show <marker>, hide <marker>, tap <x> <y>, frames <n>");
                    break;
            }
            // Runs after every command, including unknown ones.
            Run(step);
            Print();
        }
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Host.Frame(FrameTime);
        }
    }

    static void Print()
    {
        BaseGUIScreen screen = GUIManager.instance.currentScreen;
        // Prints "none" when no screen is current.
        Console.WriteLine("[screen: " + (screen != null ? screen.name : "none") + ", level " + Application.loadedLevel + "]");
    }
}
