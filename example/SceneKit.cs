using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>Makes the objects a scene holds, as the Unity editor would.</summary>
static class SceneKit
{
    /// <summary>A UI object (with a RectTransform) under parent, with the given components.</summary>
    public static GameObject UI(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }

    public static T UI<T>(string name, Transform parent) where T : Component => UI(name, parent, typeof(T)).GetComponent<T>();

    public static RectTransform Rect(GameObject go, float x, float y, float width, float height)
    {
        var rect = (RectTransform)go.transform;
        rect.localPosition = new Vector3(x, y);
        rect.sizeDelta = new Vector2(width, height);
        return rect;
    }

    public static Text Text(string name, Transform parent, string text)
    {
        var label = UI<Text>(name, parent);
        label.text = text;
        label.color = Color.black;
        return label;
    }

    /// <summary>A button named after what it calls, with a "Text" label, wired as the inspector would.</summary>
    public static Button Button(string name, Transform parent, string label, UnityAction onClick)
    {
        var button = UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
        Text("Text", button.transform, label);
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>A dropdown with its options, its onValueChanged wired as the inspector would.</summary>
    public static Dropdown Dropdown(string name, Transform parent, UnityAction<int> onValueChanged, params string[] options)
    {
        var dropdown = UI<Dropdown>(name, parent);
        foreach (var option in options) dropdown.options.Add(new Dropdown.OptionData(option));
        dropdown.onValueChanged.AddListener(onValueChanged);
        return dropdown;
    }

    /// <summary>Blank art: the stand-in draws nothing, so a sprite is only its name.</summary>
    public static Sprite Sprite(string name)
    {
        var sprite = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    /// <summary>A blank sound registered where Resources finds it.</summary>
    public static void Clip(string path)
    {
        Resources.Register(path, AudioClip.Create(path, 1, 1, 44100, false));
    }

    /// <summary>A panel's black masks over the two halves of the screen.</summary>
    public static RectTransform[] Masks(Transform panel)
    {
        return new[]
        {
            Rect(UI("MaskTop", panel, typeof(Image)), 0, 270, 1920, 540),
            Rect(UI("MaskBottom", panel, typeof(Image)), 0, -270, 1920, 540),
        };
    }

    public static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }
}
