using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>Turns typed lines into the user's clicks and keys, and prints the screen.</summary>
class Commands
{
    readonly Stopwatch clock = Stopwatch.StartNew();
    double waitUntil;
    GameObject hovered;
    GameObject dragged;
    Vector3 dragFrom, dragTo;
    int dragStep;
    const int DragFrames = 5;

    public bool Waiting => clock.Elapsed.TotalSeconds < waitUntil || dragged != null;

    /// <summary>
    /// False for what takes no frame: a show (which prints the screen as the command before it
    /// left it, before the next frame), a blank line.
    /// </summary>
    public static bool TakesFrame(string line) => line.Trim() != "" && line.Trim().Split(' ')[0] != "show";

    /// <summary>Applies one command; returns TakesFrame.</summary>
    public bool Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return false;
        try
        {
            switch (words[0])
            {
                case "click": Click(Find(words[1])); break;
                case "cell": Cell(Cell(words[1], words[2])); break;
                case "hover": PointTo(words.Length > 2 ? Cell(words[1], words[2]) : Find(words[1])); break;
                case "rightclick": Input.PressMouseButton(1); break;
                case "drag": Drag(Find(words[1]), words[2].Split(' ')); break;
                case "type": Type(Find(words[1]).GetComponent<InputField>(), words.Length > 2 ? words[2] : ""); break;
                case "select": Find(words[1]).GetComponent<Dropdown>().value = int.Parse(words[2]); break;
                case "activate": FindAny(words[1]).SetActive(true); break;
                case "deactivate": FindAny(words[1]).SetActive(false); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                case "wait": waitUntil = clock.Elapsed.TotalSeconds + double.Parse(words[1], CultureInfo.InvariantCulture); break;
                case "show": ScreenPrinter.Show(); return false;
                case "quit": Application.Quit(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
        {
            Console.WriteLine("bad command: " + line);
        }
        return true;
    }

    static GameObject Find(string name)
    {
        var go = GameObject.Find(name);
        if (go == null) throw new ArgumentException("no active object " + name);
        return go;
    }

    /// <summary>
    /// The mouse presses on go (OnMouseDown, pointer down and click), moves to (x, y) over a few
    /// frames (begin drag, OnMouseDrag each frame) and lets go a frame later (OnMouseUp, pointer
    /// up, end drag): see Tick.
    /// </summary>
    void Drag(GameObject go, string[] to)
    {
        dragged = go;
        dragFrom = go.transform.position;
        dragTo = new Vector3(float.Parse(to[0], CultureInfo.InvariantCulture), float.Parse(to[1], CultureInfo.InvariantCulture));
        dragStep = 0;
        Input.mousePosition = dragFrom;
        Input.PressMouseButton(0);
        go.SendMessage("OnMouseDown");
        ExecuteEvents.ExecuteHierarchy(go, Pointer, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.ExecuteHierarchy(go, Pointer, ExecuteEvents.pointerClickHandler);
    }

    /// <summary>Moves a drag on by one frame; called at each frame boundary.</summary>
    public void Tick()
    {
        if (dragged == null) return;
        dragStep++;
        if (dragStep <= DragFrames)
        {
            Input.mousePosition = Vector3.LerpUnclamped(dragFrom, dragTo, dragStep / (float)DragFrames);
            if (dragStep == 1) ExecuteEvents.ExecuteHierarchy(dragged, Pointer, ExecuteEvents.beginDragHandler);
            dragged.SendMessage("OnMouseDrag");
            return;
        }
        dragged.SendMessage("OnMouseUp");
        ExecuteEvents.ExecuteHierarchy(dragged, Pointer, ExecuteEvents.pointerUpHandler);
        ExecuteEvents.ExecuteHierarchy(dragged, Pointer, ExecuteEvents.endDragHandler);
        dragged = null;
    }

    /// <summary>What ticking an object's box in the editor reaches: hidden objects too.</summary>
    static GameObject FindAny(string name) =>
        Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object " + name);

    static void Type(InputField field, string text)
    {
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    static GameObject Cell(string x, string y) => ScreenPrinter.Cells()[int.Parse(x), int.Parse(y)] ?? throw new ArgumentException("no cell");

    static PointerEventData Pointer => new PointerEventData();

    /// <summary>The pointer leaves what it was on and enters go.</summary>
    void PointTo(GameObject go)
    {
        if (hovered == go) return;
        if (hovered != null) ExecuteEvents.ExecuteHierarchy(hovered, Pointer, ExecuteEvents.pointerExitHandler);
        hovered = go;
        Input.mousePosition = go.transform.position;
        ExecuteEvents.ExecuteHierarchy(go, Pointer, ExecuteEvents.pointerEnterHandler);
    }

    void Cell(GameObject cell)
    {
        PointTo(cell);
        ExecuteEvents.ExecuteHierarchy(cell, Pointer, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.ExecuteHierarchy(cell, Pointer, ExecuteEvents.pointerUpHandler);
    }

    /// <summary>As Unity's input module: one event for the press, its click sent after the up
    /// only while the press is still eligible for a click.</summary>
    void Click(GameObject go)
    {
        PointTo(go);
        Input.PressMouseButton(0);
        var press = new PointerEventData { eligibleForClick = true };
        ExecuteEvents.ExecuteHierarchy(go, press, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.ExecuteHierarchy(go, press, ExecuteEvents.pointerUpHandler);
        if (press.eligibleForClick) ExecuteEvents.ExecuteHierarchy(go, press, ExecuteEvents.pointerClickHandler);
    }
}
