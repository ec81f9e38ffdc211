// The scene as Unity would load it, built in code with every field set before the first frame,
// and the player's commands: frames, the finger on a ball, button presses and keys.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using HedgehogTeam.EasyTouch;
using PrefabEvolution;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Holds what Load wires together so the commands can reach it. Most commands step the clock
/// through Frame after acting. The net, state, hideflags, active and create commands, and unknown
/// words, change or report things without advancing it.
/// </summary>
public class Scene
{
    /// <summary>
    /// One frame of simulated time. Wait turns seconds into frames with it, so wait 1 runs 60
    /// frames.
    /// </summary>
    public const float FrameTime = 1f / 60;
    /// <summary>
    /// Order matters: Load pairs the i-th name with the i-th handler of its clicks array, so
    /// Button_AD calls onRemoveAds and Button_Info calls onShowCast. State also lists the buttons
    /// in this order.
    /// </summary>
    static readonly string[] ButtonNames = { "Button_AD", "Button_RAD", "Button_Rank", "Button_Pre1", "Button_Pre2", "Button_Next1", "Button_Next2", "Button_Rest", "Button_Info" };

    public Camera Camera;
    public CameraController CameraController;
    public GameManager Game;
    public Disk Disk;
    public Ball[] Balls;
    public LineManager Lines;
    public MainUI UI;

    /// <summary>Unloads whatever was loaded and loads the scene anew, as a start of the program does.</summary>
    public static Scene Load()
    {
        Engine.Clear();
        var scene = new Scene();
        GameObject camera = Make("Main Camera", null);
        camera.transform.localPosition = new Vector3(0, 0, -10);
        scene.Camera = camera.AddComponent<Camera>();
        scene.CameraController = camera.AddComponent<CameraController>();

        GameObject mNode = Make("MNode", null);
        GameObject disk = Make("Disk", mNode.transform);
        scene.Disk = disk.AddComponent<Disk>();
        // Five entries are used: index 0 sizes the centre sprite and index i+1 the sprite of ring
        // i. Ring i therefore lies between the sprites scaled scales[i] and scales[i+1].
        float[] scales = scene.Disk.DiskScaleArr_Init;
        scene.Disk.CenterSP = Sprite("CenterSP", disk.transform, scales[0]);
        scene.Disk.SP = Enumerable.Range(0, 4).Select(i => Sprite("SP" + i, disk.transform, scales[i + 1])).ToArray();
        GameObject mOtherNode = Make("MOtherNode", mNode.transform);
        scene.Disk.Other = Make("Other", mOtherNode.transform);
        scene.Disk.CenterSPCover = Sprite("CenterSPCover", scene.Disk.Other.transform, scales[0]);
        scene.Disk.SP2 = Enumerable.Range(0, 4).Select(i => Sprite("SP2_" + i, scene.Disk.Other.transform, scales[i + 1])).ToArray();

        // Each ball turns about the disc's centre; its child C sits on its ring, between the
        // ring's inner and outer edge.
        scene.Balls = new Ball[4];
        for (int i = 0; i < 4; i++)
        {
            // Balls get no offset under MNode, which itself sits at the origin, so a ball's
            // position is the disc centre that Drag turns the finger around.
            scene.Balls[i] = Make("Ball" + i, mNode.transform).AddComponent<Ball>();
            scene.Balls[i].id = i;
            GameObject c = Sprite("C", scene.Balls[i].transform, 0.9f);
            // A unit sprite scaled s has radius s/2, so the midpoint of the ring's inner and outer
            // radius is (scales[i]+scales[i+1])/4. For example, scales 1 and 2 give radii 0.5 and
            // 1 and put C at 0.75.
            c.transform.localPosition = new Vector3((scales[i] + scales[i + 1]) / 4, 0, 0);
            c.AddComponent<_2dxFX_CircleFade>();
            scene.Balls[i].C = c;
        }

        scene.Game = Make("GameManager", null).AddComponent<GameManager>();
        scene.Game.MNode = mNode;
        scene.Game.MOtherNode = mOtherNode;
        scene.Game.BG = Sprite("BG", null, 1).AddComponent<_2dxFX_4Gradients>();
        scene.Game.curD = scene.Disk;
        scene.Game.Guid1 = Make("Guid1", null);
        scene.Game.Balls = scene.Balls;
        // Three palettes of five colours each. Palette lerps at 0, 0.25, 0.5, 0.75 and 1, so entry
        // 0 is the dark colour and entry 4 the light one.
        scene.Game.BGColorArr = new[]
        {
            Palette(new Color(0.55f, 0.35f, 0.6f), new Color(0.95f, 0.8f, 0.9f)),
            Palette(new Color(0.2f, 0.45f, 0.6f), new Color(0.75f, 0.95f, 0.95f)),
            Palette(new Color(0.6f, 0.4f, 0.2f), new Color(0.98f, 0.9f, 0.7f)),
        };

        GameObject lines = Make("LineManager", null);
        scene.Lines = lines.AddComponent<LineManager>();
        scene.Lines.Lines_TypeA = Enumerable.Range(0, 6).Select(i => Sprite("LineA" + i, lines.transform, 1)).ToArray();
        scene.Lines.Lines_TypeB = Enumerable.Range(0, 2).Select(i => Sprite("LineB" + i, lines.transform, 1)).ToArray();

        GameObject panel = Make("MainPanel", null);
        panel.AddComponent<CanvasGroup>();
        scene.UI = panel.AddComponent<MainUI>();
        scene.UI.LevelText = Make("LevelText", panel.transform).AddComponent<Text>();
        scene.UI.LevelText.color = new Color(1, 1, 1, 0);
        scene.UI.ButtonPanel = Make("ButtonPanel", panel.transform);
        CanvasGroup buttons = scene.UI.ButtonPanel.AddComponent<CanvasGroup>();
        // Until the game changes them, State shows this panel at alpha 0.00 and taking no clicks.
        buttons.alpha = 0;
        buttons.interactable = false;
        MainUI ui = scene.UI;
        // Must match ButtonNames in length and order, because the loop below indexes both with the
        // same i.
        Action[] clicks = { ui.onRemoveAds, ui.onRestore, ui.onShowRank, ui.onPre, ui.onPre2, ui.onNext, ui.onNext2, ui.onRefresh, ui.onShowCast };
        for (int i = 0; i < ButtonNames.Length; i++)
        {
            // Each button is parented to ButtonPanel under its own name, which is what lets Click
            // and State find it with transform.Find.
            Make(ButtonNames[i], scene.UI.ButtonPanel.transform).AddComponent<Button>().onClick.AddListener(clicks[i]);
        }

        Credits credits = Make("Credits", null).AddComponent<Credits>();
        credits.Entries = Enum.GetValues<CreditType>().Select(t => new Credits.Credit { type = t, text = t + " entry" }).ToArray();
        AudioController audio = Make("AudioController", null).AddComponent<AudioController>();
        // AudioController finds clips by name, so only PianoG and Click can sound. Any other name
        // leaves the source with no clip.
        audio.Clips = new[] { AudioClip.Create("PianoG", 44100, 1, 44100, false), AudioClip.Create("Click", 4410, 1, 44100, false) };
        return scene;
    }

    static GameObject Make(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    // A unit-size sprite scaled by scale; missing art is a blank white sprite.
    static GameObject Sprite(string name, Transform parent, float scale)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<SpriteRenderer>();
        go.transform.localScale = new Vector3(scale, scale, 1);
        return go;
    }

    // Five colours from dark to light.
    static GameManager.LevelColorClass Palette(Color dark, Color light) =>
        new GameManager.LevelColorClass { ColorList = Enumerable.Range(0, 5).Select(i => Color.Lerp(dark, light, i / 4f)).ToArray() };

    public void Frame() => Engine.Step(FrameTime);

    public void Wait(float seconds)
    {
        // The frame count is seconds/FrameTime rounded: 0.5 gives 30 frames, while 0.004 gives
        // 0.24 and so none. The loop also stops as soon as the game stops playing.
        for (int i = 0; i < Math.Round(seconds / FrameTime) && Application.isPlaying; i++) Frame();
    }

    /// <summary>
    /// A finger down on ball id's C, moved degrees around the disc's centre over frames frames,
    /// then lifted, as EasyTouch reports it.
    /// </summary>
    public void Drag(int id, float degrees, int frames)
    {
        Ball ball = Balls[id];
        Vector3 centre = ball.transform.position, start = ball.C.transform.position;
        var finger = new Gesture();
        Touch(finger, start);
        ball.Touched_Down(finger);
        // A frame passes between touch-down and the first move, and again after lifting, so each
        // phase is followed by its own frame.
        Frame();
        for (int i = 1; i <= frames; i++)
        {
            // Each step rotates the original offset by its whole share of the angle rather than
            // adding small turns, so the positions do not drift. For example, 90 degrees over 3
            // frames gives 30, 60 and 90. Positive degrees turn counter-clockwise with y up. With
            // frames 0 the loop never runs, so tap never divides by zero.
            float r = degrees * i / frames * Mathf.Deg2Rad;
            Vector3 d = start - centre;
            Touch(finger, centre + new Vector3(d.x * MathF.Cos(r) - d.y * MathF.Sin(r), d.x * MathF.Sin(r) + d.y * MathF.Cos(r), 0));
            ball.Touched_Move(finger);
            Frame();
        }
        ball.Touched_Up(finger);
        Frame();
    }

    void Touch(Gesture finger, Vector3 world)
    {
        // The gesture and the mouse get the same screen point, so code reading either one sees the
        // same finger.
        finger.position = Camera.WorldToScreenPoint(world);
        Input.mousePosition = finger.position;
    }

    /// <summary>Presses a button of the panel as the event system would.</summary>
    public void Click(string name)
    {
        UI.ButtonPanel.transform.Find(name).GetComponent<Button>().OnPointerClick(new PointerEventData());
        Frame();
    }

    public void Run(string line)
    {
        // Empty entries are dropped, so repeated spaces do not shift the arguments; Program skips
        // blank lines, so w[0] exists. A missing argument throws IndexOutOfRangeException, which
        // Program prints as an error.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture makes "0.5" parse the same whatever the machine's locale.
        float Arg(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait": Wait(Arg(1)); break;
            // The casts truncate, so "drag 1.9 45 10.5" drags ball 1 over 10 frames.
            case "drag": Drag((int)Arg(1), Arg(2), (int)Arg(3)); break;
            case "tap": Drag((int)Arg(1), 0, 0); break;
            case "click": Click(w[1]); break;
            case "setup":
                if (w[1] == "show") UI.ShowSetup(); else UI.HideSetup();
                Frame();
                break;
            case "push": UI.OnPushPanel(w[1]); Frame(); break;
            case "pop": UI.OnClosePanel(); Frame(); break;
            case "key":
                Input.ReleaseKey(KeyCode.Escape);
                Frame();
                break;
            // Only the word off makes the network unreachable; any other word makes it reachable
            // over the local network. No frame runs here, so the change is first seen in the next
            // command's frames.
            case "net": Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "state": Console.Write(State()); break;
            case "hideflags":
                // FindAny uses First, so an unknown name throws InvalidOperationException, which
                // Program prints.
                GameObject target = FindAny(w[1]);
                // w[2] must name a HideFlags member, or Enum.Parse throws. The word on passes
                // true, and any other word passes false.
                target.HideFlagsSet(Enum.Parse<HideFlags>(w[2]), w[3] == "on");
                Console.WriteLine($"{w[1]} hideFlags: {target.hideFlags}");
                break;
            case "active":
                var wrapper = new GameObjectWrapper(FindAny(w[1]));
                if (w.Length > 2) wrapper.m_IsActive = w[2] == "on";
                Console.WriteLine($"{w[1]} active: {wrapper.m_IsActive}");
                break;
            case "create": Console.WriteLine("created " + Utils.Create<GameObject>().name); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    // Finds an object by name, active or not.
    static GameObject FindAny(string name) => GameObject.all.First(go => go.name == name);

    public string State()
    {
        var s = new StringBuilder();
        GameDataManager.GameParam p = GameDataManager.gameParam;
        s.AppendLine($"label \"{UI.LevelText.text}\" alpha {UI.LevelText.color.a:0.00} | level {p.curSelect} best {p.bestLevel} | IsGameStart {Game.IsGameStart} | ads {(p.isShowAds ? "on" : "off")}");
        for (int i = 0; i < Balls.Length; i++)
            s.AppendLine($"ring {i}: value {Game.RandParamArr[i]} angle {Balls[i].transform.eulerAngles.z:0.0} ball {Balls[i].BallPos}");
        foreach (GameObject line in Lines.Lines_TypeA)
        {
            SpriteRenderer r = line.GetComponent<SpriteRenderer>();
            // Lines with alpha 0.01 or less count as hidden and are left out.
            if (r.color.a <= 0.01f) continue;
            float length = r.size.x * .63f * Game.Scale, angle = line.transform.eulerAngles.z * Mathf.Deg2Rad;
            // The end point lies length away along the line's z angle. For example, a line at (0,
            // 0) turned 90 degrees with length 2 ends at (0, 2).
            Vector2 from = line.transform.position, to = new Vector2(from.x + length * MathF.Cos(angle), from.y + length * MathF.Sin(angle));
            s.AppendLine($"line {from} -> {to} alpha {r.color.a:0.00}");
        }
        string Group(GameObject o) => $"{o.name} alpha {o.GetComponent<CanvasGroup>().alpha:0.00} {(o.GetComponent<CanvasGroup>().interactable ? "takes clicks" : "takes no clicks")}";
        Button[] all = ButtonNames.Select(n => UI.ButtonPanel.transform.Find(n).GetComponent<Button>()).ToArray();
        // A button is listed as interactable only when it is also active itself. The hidden list
        // has every inactive button, whatever its interactable flag.
        s.AppendLine($"{Group(UI.gameObject)}, {Group(UI.ButtonPanel)}; interactable: " +
            string.Join(" ", all.Where(b => b.interactable && b.gameObject.activeSelf).Select(b => b.name)) +
            "; hidden: " + string.Join(" ", all.Where(b => !b.gameObject.activeSelf).Select(b => b.name)));
        s.AppendLine($"screen type {CameraController.ScreenType}, antialiasing {QualitySettings.antiAliasing}, camera size {Camera.orthographicSize:0.00}");
        return s.ToString();
    }
}
