// The host's part of Unity for one board: builds its scene, then reads one command a line, gives it
// to the scene as one frame's input, runs frames for a second of game time and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Accepts one or two arguments, builds a BoardScene for the chosen size and runs one second of
// frames so Awake and Start have run before the first print. Each input line is trimmed,
// lowercased and split into words, and at most one action is queued from it. A key press, a swipe,
// a button handler call or a plain wait is followed by the same Run and Print. Any unmatched or
// refused command prints the command list and runs no frames.
const string Commands = "commands: left right up down | swipe left|right|up|down | l | w | new | continue | restartgen (3x3) | wait SECONDS";
int[] sizes = { 3, 5, 6, 7, 8 };
int size = 0;
float delay = 0;
// The size must be one of sizes, and the delay is parsed with the invariant culture so "0.5" reads
// the same in every locale; any failure exits with code 2.
if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out size) || Array.IndexOf(sizes, size) < 0
    || (args.Length == 2 && !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out delay)))
{
    Console.Error.WriteLine("usage: dotnet run --project example -- SIZE [DELAY]   (SIZE 3, 5, 6, 7 or 8; DELAY seconds per animated step, default 0)");
    return 2;
}

Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
{
    ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow,
    ["l"] = KeyCode.L, ["w"] = KeyCode.W,
};
// Each swipe end lies 300 pixels from the centre along one axis, well past the 50-pixel minimum of
// TouchInputManager3, and screen y grows upward, so (500, 800) is Up.
Vector2 centre = new Vector2(500, 500);
Dictionary<string, Vector2> swipes = new Dictionary<string, Vector2>
{
    ["left"] = new Vector2(200, 500), ["right"] = new Vector2(800, 500), ["up"] = new Vector2(500, 800), ["down"] = new Vector2(500, 200),
};

BoardScene scene = new BoardScene(size, delay);
dynamic gm = scene.GameManager;
scene.Run(1);
Print();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    // Only the wait branch overwrites this; a negative or unparsable wait falls through to the
    // command list, so no bad value reaches Run.
    double seconds = 1;
    if (words.Length == 1 && keys.TryGetValue(words[0], out KeyCode key))
    {
        Input.PressKey(key);
    }
    else if (words.Length == 2 && words[0] == "swipe" && swipes.TryGetValue(words[1], out Vector2 end))
    {
        // Swipe runs two frames of its own, so this command advances 1.04 seconds in all.
        scene.Swipe(centre, end);
    }
    else if (words[0] == "new" && words.Length == 1 && Shown("RestartButton"))
    {
        gm.NewGameButtonHandler();
    }
    else if (words[0] == "continue" && words.Length == 1 && Shown("ContinueGameButton"))
    {
        gm.ContinueButton();
    }
    else if (words[0] == "restartgen" && words.Length == 1 && size == 3)
    {
        ((dynamic)scene.GenerationTracker).RestartGen();
    }
    else if (words.Length == 2 && words[0] == "wait" && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
    {
        // No input: only the frames of those seconds run.
    }
    else
    {
        Console.WriteLine(Commands);
        continue;
    }
    // Run rounds seconds / 0.02 to a frame count: "wait 0.01" gives Math.Round(0.5) = 0 under
    // banker's rounding, so no frame runs.
    scene.Run(seconds);
    Print();
}
return 0;

// A button can be pressed only while it is on screen.
bool Shown(string button)
{
    if (scene.Object(button).activeInHierarchy)
    {
        return true;
    }
    // The caller then falls through to the command list.
    Console.WriteLine(button + " is not on screen");
    return false;
}

void Print()
{
    Console.WriteLine();
    for (int r = 0; r < size; r++)
    {
        string row = "";
        for (int c = 0; c < size; c++)
        {
            string number = scene.Text(scene.Tiles[r, c], "TileText");
            // An empty cell's text is "" and shows as "."; six columns keep rows aligned for
            // numbers of up to five digits.
            row += (number == "" ? "." : number).PadLeft(6);
        }
        Console.WriteLine(row);
    }
    if (scene.Object("ScorePanel").activeInHierarchy)
    {
        Console.WriteLine("Score " + scene.Text(scene.ScoreTracker, "ScoreText") + "   Best " + scene.Text(scene.ScoreTracker, "HighScoreText"));
    }
    if (scene.Object("GenPanel").activeInHierarchy)
    {
        Console.WriteLine("Generation " + scene.Text(scene.GenerationTracker, "GenerationText") + "   Best " + scene.Text(scene.GenerationTracker, "TotalGenerationsText"));
    }
    if (scene.Object("GameOverPanel").activeInHierarchy)
    {
        // BoardScene put these texts and buttons under GameOverPanel, so they can be active in the
        // hierarchy only while the panel is.
        Console.WriteLine((scene.Object("YouWonText").activeInHierarchy ? "YOU WON" : "") + (scene.Object("YouLostText").activeInHierarchy ? "YOU LOST" : "")
            + "   Score " + scene.Text(scene.GameManager, "GameOverScoreText") + "   Best " + scene.Text(scene.GameManager, "GameOverHighScoreText")
            + "   Generation " + scene.Text(scene.GameManager, "GOGenScoreText") + "   Best " + scene.Text(scene.GameManager, "GOTotalGenScoreText")
            + (scene.Object("RestartButton").activeInHierarchy ? "   [Restart: new]" : "")
            + (scene.Object("ContinueGameButton").activeInHierarchy ? "   [Continue: continue]" : ""));
    }
    Console.WriteLine("RTIndex " + gm.RTIndex);
}
