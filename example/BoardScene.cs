// The scene of one board, built as the Unity scene holds it, and the frames that run it. The
// example and the tests both use it.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BoardScene
{
    public const float FrameStep = 0.02f;

    public readonly int Size;
    public readonly MonoBehaviour GameManager, InputManager, TouchInputManager, ScoreTracker, GenerationTracker;

    /// <summary>The tiles, indexed [row, column] as their indRow and indCol.</summary>
    public readonly MonoBehaviour[,] Tiles;

    /// <summary>
    /// Unloads the previous scene and builds this board's: GameManager, InputManager and
    /// TouchInputManager on one object, ScoreTracker, GenerationTracker and the tiles, each public
    /// field filled with its object, text, sound or animator, the game-over parts under
    /// GameOverPanel. GameOverPanel and GenPanel start hidden. Awake and Start run on the first frame.
    /// </summary>
    public BoardScene(int size, float delay)
    {
        SceneManager.Unload();
        Size = size;
        GameObject board = new GameObject("GameBoard");
        GameManager = Add(board, "GameManager");
        InputManager = Add(board, "InputManager");
        TouchInputManager = Add(board, "TouchInputManager");
        ScoreTracker = Add(new GameObject("ScoreTracker"), "ScoreTracker");
        GenerationTracker = Add(new GameObject("GenerationTracker"), "GenerationTracker");
        Tiles = new MonoBehaviour[size, size];
        for (int r = 0; r < size; r++)
        {
            for (int c = 0; c < size; c++)
            {
                dynamic tile = Tiles[r, c] = Add(new GameObject("Tile " + r + "," + c), "Tile");
                tile.indRow = r;
                tile.indCol = c;
            }
        }
        ((dynamic)GameManager).delay = delay;

        GameObject gameOverPanel = Object("GameOverPanel");
        foreach (FieldInfo f in GameManager.GetType().GetFields())
        {
            if (f.GetValue(GameManager) is GameObject part && part != gameOverPanel && f.Name != "ScorePanel" && f.Name != "GenPanel")
            {
                part.parent = gameOverPanel;
            }
        }
        gameOverPanel.SetActive(false);
        Object("GenPanel").SetActive(false);
    }

    private MonoBehaviour Add(GameObject owner, string className)
    {
        Type type = typeof(GameManager3).Assembly.GetType(className + Size);
        MonoBehaviour component = owner.AddComponent(type);
        foreach (FieldInfo f in type.GetFields())
        {
            if (f.FieldType == typeof(GameObject))
            {
                f.SetValue(component, new GameObject(f.Name));
            }
            else if (f.FieldType == typeof(Text) || f.FieldType == typeof(AudioSource) || f.FieldType == typeof(Animator))
            {
                f.SetValue(component, Activator.CreateInstance(f.FieldType));
            }
        }
        return component;
    }

    /// <summary>A GameObject field of GameManager, such as "GameOverPanel".</summary>
    public GameObject Object(string field)
    {
        return (GameObject)GameManager.GetType().GetField(field).GetValue(GameManager);
    }

    /// <summary>What a Text field of the component shows; a size suffix is added where the field has one.</summary>
    public string Text(MonoBehaviour component, string field)
    {
        FieldInfo f = component.GetType().GetField(field) ?? component.GetType().GetField(field + Size);
        return ((Text)f.GetValue(component)).text;
    }

    public void Frame()
    {
        SceneManager.Frame(FrameStep);
    }

    /// <summary>Runs frames for that many seconds of game time.</summary>
    public void Run(double seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameStep); i++)
        {
            Frame();
        }
    }

    /// <summary>A touch that begins at from in one frame and ends at to in the next.</summary>
    public void Swipe(Vector2 from, Vector2 to)
    {
        Input.AddTouch(new Touch { phase = TouchPhase.Began, position = from });
        Frame();
        Input.AddTouch(new Touch { phase = TouchPhase.Ended, position = to });
        Frame();
    }
}
