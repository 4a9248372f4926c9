// The start: does the engine's part for the game's scripts in a console. It builds the scene, turns
// typed drags and taps into touches and clicks, runs the frames and prints the screen as text.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        LoadScene();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
            Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// Empties the scene and builds it as the scene file would, then sends Start and runs the first frame.
    /// </summary>
    public static void LoadScene()
    {
        foreach (var old in Object.FindObjectsOfType(typeof(GameObject)))
            Object.Destroy(old);

        var mute = new GameObject("Mute");
        var muteScr = mute.AddComponent<MuteSCR>();
        muteScr.SoundOn = new Sprite { name = "SoundOn" };
        muteScr.SoundOff = new Sprite { name = "SoundOff" };
        mute.AddComponent<SpriteRenderer>();
        mute.AddComponent<BoxCollider2D>();
        new GameObject("Click").AddComponent<AudioSource>();
        new GameObject("Finish").AddComponent<AudioSource>();
        var banner = new GameObject("Congratulation");
        banner.AddComponent<SpriteRenderer>().enabled = false;
        banner.AddComponent<BoxCollider2D>().enabled = false;
        banner.AddComponent<CongratulationSCR>();
        var undo = new GameObject("Undo");
        undo.AddComponent<UndoBtn>();
        undo.AddComponent<BoxCollider2D>();
        var reset = new GameObject("Reset");
        reset.AddComponent<ResetBtn>();
        reset.AddComponent<BoxCollider2D>();

        var camera = new GameObject("Main Camera");
        var view = camera.AddComponent<Camera>();
        view.pixelWidth = 480;
        view.pixelHeight = 800;
        view.orthographicSize = 4f;
        var main = camera.AddComponent<MainPole>();
        main.LevelNumText = new GameObject("LevelNum").AddComponent<Text>();
        main.GameObjectKvadrat = new GameObject("Kvadrat");
        main.GameObjectKvadrat.AddComponent<KvodratSCR>();
        main.GameObjectDo = new GameObject("Do");
        main.GameObjectDo.AddComponent<DUeScr>();

        Send("Start");
        Frame();
    }

    /// <summary>
    /// Runs one typed command: a drag between two screen pixels, or a tap on a named object.
    /// </summary>
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var numbers = words.Skip(1).Select(word =>
        {
            float number;
            return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : float.NaN;
        }).ToArray();
        if (words.Length == 5 && words[0] == "drag" && !numbers.Any(float.IsNaN))
        {
            Frame(TouchAt(TouchPhase.Began, numbers[0], numbers[1]));
            Frame(TouchAt(TouchPhase.Moved, numbers[2], numbers[3]));
            Frame(TouchAt(TouchPhase.Ended, numbers[2], numbers[3]));
        }
        else if (words.Length == 2 && words[0] == "tap")
        {
            // As the engine does: a click reaches only an object with an enabled collider.
            var target = GameObject.Find(words[1]);
            var box = target == null ? null : (BoxCollider2D) target.GetComponent(typeof(BoxCollider2D));
            if (box != null && box.enabled)
                target.SendMessage("OnMouseDown");
            Frame();
        }
        else
            Console.WriteLine("commands: drag X1 Y1 X2 Y2 (screen pixels), tap NAME");
    }

    /// <summary>
    /// The screen as text: the level number, the operation markers (the active one in brackets), the
    /// sound sprite, the board beside the target (top row first, # for on) and the banner when it shows.
    /// </summary>
    public static string Screen()
    {
        var text = new StringBuilder();
        text.AppendLine("level " + ((Text) GameObject.Find("LevelNum").GetComponent(typeof(Text))).text);
        var markers = Object.FindObjectsOfType(typeof(DUeScr)).Cast<DUeScr>().Where(Cloned)
            .OrderBy(due => due.transform.position.x)
            .Select(due =>
            {
                var sign = "+-*".Substring((int) due.CurrentMode, 1);
                return due.Active ? "[" + sign + "]" : sign;
            });
        text.AppendLine("operations: " + string.Join(" ", markers));
        var sound = (SpriteRenderer) GameObject.Find("Mute").GetComponent(typeof(SpriteRenderer));
        text.AppendLine("mute: " + sound.sprite.name);

        var isOn = new bool[10, 10];
        var needOn = new bool[10, 10];
        foreach (var kv in Object.FindObjectsOfType(typeof(KvodratSCR)).Cast<KvodratSCR>().Where(Cloned))
        {
            var i = (int) Math.Round((kv.transform.position.x + 2.24f) * 2f);
            var j = (int) Math.Round((kv.transform.position.y + 1f) * 2f);
            isOn[i, j] = kv.IsOn;
            needOn[i, j] = kv.NeedOn;
        }
        text.AppendLine("board      target");
        for (int j = 9; j >= 0; j--)
            text.AppendLine(Row(isOn, j) + " " + Row(needOn, j));

        var banner = (SpriteRenderer) GameObject.Find("Congratulation").GetComponent(typeof(SpriteRenderer));
        if (banner.enabled)
            text.AppendLine("Congratulation!");
        return text.ToString();
    }

    static string Row(bool[,] squares, int j)
    {
        return string.Concat(Enumerable.Range(0, 10).Select(i => squares[i, j] ? '#' : '.'));
    }

    /// <summary>
    /// Prefabs are not part of the screen; what MainPole instantiates is.
    /// </summary>
    static bool Cloned(Component component)
    {
        return component.gameObject.name.EndsWith("(Clone)");
    }

    static Touch TouchAt(TouchPhase phase, float x, float y)
    {
        return new Touch { phase = phase, position = new Vector2(x, y) };
    }

    /// <summary>
    /// One frame: these touches in Input, and Update sent to every object.
    /// </summary>
    static void Frame(params Touch[] touches)
    {
        Input.touches = touches;
        Send("Update");
    }

    static void Send(string message)
    {
        foreach (GameObject gameObject in Object.FindObjectsOfType(typeof(GameObject)))
            gameObject.SendMessage(message);
    }
}
