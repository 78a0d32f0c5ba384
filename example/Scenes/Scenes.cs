// What the app's scene and prefab files would hold, built in code for the engine stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Every scene and prefab the app loads by name or path.</summary>
    public static void Register()
    {
        Engine.RegisterScene("main", Lobby);
        Engine.RegisterScene("confirm", delegate { Root("confirm"); Wake(); });
        LobbyPrefabs();
        // The orbit camera every AR scene makes when its marker is lost.
        Engine.RegisterPrefab("prefabs/Model/common/camera/lostcamera", delegate
        {
            return Make("lostcamera", null, typeof(Camera), typeof(CommonLostcamera), typeof(RotCameraController));
        });
        Freetrial();
        Teldavex();
        Donateblood();
        Singlepackage();
        Midfestival();
        Appstart();
    }

    // Each scene file registers its scenes and prefabs here.
    static partial void Freetrial();
    static partial void Teldavex();
    static partial void Donateblood();
    static partial void Singlepackage();
    static partial void Midfestival();
    static partial void Appstart();

    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>A root object, inactive while the scene is built, so every Awake sees its serialized fields.</summary>
    static GameObject Root(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (Type t in components) go.AddComponent(t);
        roots.Add(go);
        return go;
    }

    /// <summary>The scene is loaded: its objects wake up in the order they were made.</summary>
    static void Wake()
    {
        foreach (GameObject go in roots) go.SetActive(true);
        roots.Clear();
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.AddComponent<T>();
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static GameObject Camera(string name, string tag)
    {
        GameObject go = Root(name, typeof(Camera));
        go.tag = tag;
        return go;
    }
}
