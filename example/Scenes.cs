using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity's scene files would hold: for each scene that the scripts load, its objects, their
/// components and the inspector fields that the scripts use. Engine scenes are not written; missing
/// art is a blank placeholder under Resources/.
/// </summary>
public static partial class Scenes
{
    public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
    {
        ["title"] = Title,
        ["new_core"] = NewCore,
        ["PlzWait"] = PlzWait,
        ["option"] = Option,
        ["map-choose"] = MapChoose,
        ["time-choose"] = TimeChoose,
        ["save_test"] = SaveTest,
        ["old_level"] = OldLevel,
        ["add_eles"] = AddEles,
        ["xs_tut"] = XsTut,
    };

    /// <summary>An object of the scene, under parent where there is one.</summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>An object kept out of the scene, to be copied by Instantiate.</summary>
    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        Engine.Roots.Remove(go);
        return go;
    }

    /// <summary>Adds a component as the editor does: its serialized lists, arrays and strings
    /// start empty rather than null.</summary>
    static T Add<T>(GameObject go) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            if (f.GetValue(c) != null) continue;
            if (f.FieldType == typeof(string)) f.SetValue(c, string.Empty);
            else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            else if (typeof(IList).IsAssignableFrom(f.FieldType)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }
        return c;
    }

    static Text Label(string name, GameObject parent = null, string text = "", bool active = true)
    {
        Text t = Add<Text>(Obj(name, parent, active));
        t.text = text;
        return t;
    }

    static Image Picture(string name, GameObject parent = null, bool active = true)
    {
        return Add<Image>(Obj(name, parent, active));
    }

    static AudioSource Sound(string name, GameObject parent = null)
    {
        return Add<AudioSource>(Obj(name, parent));
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>The title: LevelListEditor readies the saves, ButtonEven goes on from here.</summary>
    static void Title()
    {
        GameObject menu = Obj("TitleMenu");
        Add<LevelListEditor>(menu);
        Add<ButtonEven>(menu);
        Label("ContinueText", menu);
        Sound("tap");
        Add<AudioMng>(Sound("AudioMng").gameObject);
        Add<AudioMngBG>(Sound("AudioMngBG").gameObject);
    }

    /// <summary>The loading screen between the menus and a level.</summary>
    static void PlzWait()
    {
        LevelLoadingAnime anime = Add<LevelLoadingAnime>(Obj("Loading"));
        Label("Text");
        Picture("Image");
        anime.progressSlider = Add<Slider>(Obj("progressSlider"));
        anime.ProgressSliderText = Label("ProgressSliderText");
    }
}
