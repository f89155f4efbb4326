// The host's part: builds what the Unity scene and its prefabs hold, with the field values an
// inspector would set, and wires the buttons as the inspector does.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Order does not matter here: each name becomes a button under UIcontainer, wired by
    /// reflection to the Painter method derived from its name in Build.
    /// </summary>
    private static readonly string[] PainterButtons =
    {
        "Btn_Undo", "Btn_Redo", "Btn_Play", "Btn_Erase", "Btn_Rec", "Btn_Previous", "Btn_Next",
        "Btn_Insert", "Btn_Delete", "Btn_Cpy", "Btn_Export", "Btn_Save", "Btn_Open", "Btn_Help", "Btn_Test"
    };

    /// <summary>Empties the engine, then builds the scene with its data in dataPath.</summary>
    public static Painter Build(string dataPath)
    {
        // Everything from an earlier Build is cleared first. The prefabs registered next are
        // detached by Resources.Add, so they sit outside the scene and are reached only through
        // Resources.Load.
        EngineHost.Reset(dataPath);
        Resources.Add("line", Line("line"));
        // The two tutorial frames are mirrored three-point strokes at z = 1, one an up-pointing V
        // and one a down-pointing V, 0.4 wide and 0.2 high.
        Resources.Add("Tutorial/frame1", Line("frame1", new Vector3(-0.2f, -0.1f, 1), new Vector3(0, 0.1f, 1), new Vector3(0.2f, -0.1f, 1)));
        Resources.Add("Tutorial/frame2", Line("frame2", new Vector3(-0.2f, 0.1f, 1), new Vector3(0, -0.1f, 1), new Vector3(0.2f, 0.1f, 1)));

        // Camera.main picks the active object tagged MainCamera, and the Painter lives on that
        // same object.
        GameObject mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>();
        Painter painter = mainCamera.AddComponent<Painter>();
        // Each page camera is its own root object, not a child of the main camera.
        painter._currentCamera = PageCamera("CurrentCamera");
        painter._lastCamera = PageCamera("LastCamera");
        painter.line_color = Color.black;
        painter.eraser_color = Color.white;
        painter.eraser_width = 0.05f;
        // If OnPenSizeChanged runs with the scrollbar at 0.2, the width becomes Lerp(0.002, 0.05,
        // 0.2) = 0.0116.
        painter.scrollbar_value = 0.2f;
        painter.interval = 120;

        GameObject canvas = new GameObject("Canvas");
        UIManager ui = painter.uimanager = canvas.AddComponent<UIManager>();
        // The chained assignment makes uiCanHideContainer and the returned child the same object,
        // which also gets the RectTransform.
        GameObject container = painter.uiCanHideContainer = Child(canvas, "UIcontainer");
        painter.UIcontainer = container.AddComponent<RectTransform>();
        painter.Text_PageNum = Text(Child(container, "Text_PageNum"), "1");
        foreach (string name in PainterButtons)
        {
            // For example, Btn_Undo gives OnBtnUndoClick and Btn_Test gives Test. CreateDelegate
            // throws if Painter has no matching instance method, so renaming a handler makes Build
            // fail.
            string handler = name == "Btn_Test" ? "Test" : "On" + name.Replace("_", "") + "Click";
            Button(Child(container, name), (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), painter, handler));
        }
        // These look up buttons the loop above created, so they must come after it; a missing
        // child makes transform.Find return null and .gameObject throw.
        painter.Text_Btn_Rec = Text(Find(container, "Btn_Rec"), "录制");
        // Sprites load from Img/UI/; when no matching png file exists, the sprite stays null.
        painter.image_btn_play = Image(Find(container, "Btn_Play"), "play");
        painter.image_btn_erase = Image(Find(container, "Btn_Erase"), "erase");
        painter.image_btn_cpy = Image(Find(container, "Btn_Cpy"), "copy");

        painter.Btn_PenColor = Child(container, "Btn_PenColor");
        painter.penColor = painter.Btn_PenColor.AddComponent<PenColor>();
        painter.penColor.painter = painter;
        painter.penColor.scrollbar = Child(painter.Btn_PenColor, "Scrollbar").AddComponent<Scrollbar>();
        // The listener fires on every change to the scrollbar value, which the scroll command
        // sets.
        painter.penColor.scrollbar.onValueChanged.AddListener(value => painter.penColor.OnPenSizeChanged());
        // Only the pen button starts active. The three slot buttons share one place, and
        // UIManager.ShowBtn switches between them.
        painter.Btn_EraseSize = Child(container, "Btn_EraseSize", false);
        painter.Btn_PlaySpeed = Child(container, "Btn_PlaySpeed", false);
        ui.slotButtons = new[] { painter.Btn_PenColor, painter.Btn_EraseSize, painter.Btn_PlaySpeed };

        GameObject winOpen = painter.Win_open = Child(canvas, "Win_Open", false);
        WinOpen open = winOpen.AddComponent<WinOpen>();
        open.painter = painter;
        open.content = Child(winOpen, "Content").transform;
        // This template starts as a root object; Resources.Add below detaches it. WinOpen.AddItem
        // instantiates copies under content and looks up Btn_Delete by name, so that name must
        // stay as it is.
        open.item = new GameObject("Item");
        open.item.AddComponent<Button>();
        open.item.AddComponent<RawImage>();
        Child(open.item, "Btn_Delete").AddComponent<Button>();
        Resources.Add("UI/Item", open.item);
        // Each close or OK button only deactivates its own window.
        Button(Child(winOpen, "Btn_Close"), () => winOpen.SetActive(false));

        GameObject msgBox = Child(canvas, "MsgBox", false);
        ui.msgBoxText = Text(Child(msgBox, "Text"), "");
        Button(Child(msgBox, "Btn_Ok"), () => msgBox.SetActive(false));
        // UIManager.ShowWindow matches windows by object name, so MsgBox must keep that exact name
        // for MsgBox() to open it.
        ui.windows = new[] { winOpen, msgBox };
        // The toast starts inactive, so MsgIsClosed starts true.
        ui.toast = Text(Child(canvas, "Toast", false), "");

        // The tutorial starts hidden. Its Tutorial_Play gets the resource paths registered at the
        // top of Build.
        GameObject tutorial = painter.tutorial = new GameObject("Tutorial");
        tutorial.SetActive(false);
        Tutorial_Play play = tutorial.AddComponent<Tutorial_Play>();
        play.linename1 = "Tutorial/frame1";
        play.linename2 = "Tutorial/frame2";
        Button(Child(tutorial, "Btn_CloseTutorial"), () => tutorial.SetActive(false));
        return painter;
    }

    private static Camera PageCamera(string name)
    {
        Camera camera = new GameObject(name).AddComponent<Camera>();
        camera.aspect = 1; // renders into a square texture until the painter matches it to the screen
        return camera;
    }

    private static GameObject Line(string name, params Vector3[] points)
    {
        LineRenderer line = new GameObject(name).AddComponent<LineRenderer>();
        line.positionCount = points.Length;
        // positionCount must be set first, because SetPositions copies no more points than the
        // current count.
        line.SetPositions(points);
        line.startColor = line.endColor = Color.black;
        line.startWidth = line.endWidth = 0.01f;
        return line.gameObject;
    }

    private static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        // The parent is set before activation, so an inactive child is created already in its
        // place.
        child.SetActive(active);
        return child;
    }

    private static GameObject Find(GameObject parent, string name)
    {
        // transform.Find searches direct children only.
        return parent.transform.Find(name).gameObject;
    }

    private static void Button(GameObject obj, UnityAction onClick)
    {
        obj.AddComponent<Button>().onClick.AddListener(onClick);
    }

    private static Text Text(GameObject obj, string text)
    {
        Text component = obj.AddComponent<Text>();
        component.text = text;
        return component;
    }

    private static Image Image(GameObject obj, string sprite)
    {
        Image component = obj.AddComponent<Image>();
        component.sprite = Resources.Load("Img/UI/" + sprite, typeof(Sprite)) as Sprite;
        return component;
    }
}
