// The Unity host's part of the start, and no more: points Settings at the servers' stand-in, builds scene 0 (LoadMainScena)
// and scene 1's root objects with the components and fields the start path uses, fills DataProvider from the game data
// file, and runs the engine stand-in's frame loop. Usage: host [http://127.0.0.1:<port>] [<frames>]
// (or $GAME_SERVER_URL; default http://127.0.0.1:8080; PvP on port+1). Without <frames> it runs until stopped (Ctrl+C).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Assets.Loader;
using ru.albevex.orbix;
using ru.albevex.orbix.gui;
using ru.albevex.orbix.settings;
using ru.albevex.orbix.world.data;
using ru.albevex.orbix.world.managers;
using ru.albevex.orbix.world.model;
using ru.albevex.orbix.world.model.sectors;
using ru.albevex.orbix.world.utils;
using src.PopupSrc;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    public static void Main(string[] args)
    {
        string url = args.Length > 0 && !int.TryParse(args[0], out _) ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080";
        int frames = args.Length > 0 && int.TryParse(args[args.Length - 1], out var n) ? n : -1;
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; Application.Quit(); };
        Start(url);
        for (int i = 0; (frames < 0 || i < frames) && !EngineLoop.QuitRequested; i++)
        {
            EngineLoop.Step(1f / 30f);
            Thread.Sleep(33);
        }
        EngineLoop.Quit();
    }

    // Points the server addresses at the stand-in and loads scene 0, as the player starts the app.
    public static void Start(string url)
    {
        var uri = new Uri(url);
        string root = uri.GetLeftPart(UriPartial.Authority) + "/";
        Settings.SERVER_URL_MAIN = root + "orbix_android-1.0/";
        Settings.SERVER_URL_CLAN = root + "orbix_android-1.0/clan/";
        Settings.SERVER_URL_STAT = root + "orbix_android_stat/";
        Settings.SOCKET_SERVER_URL = uri.Host;
        Settings.SOCKET_SERVER_PORT = uri.Port + 1;
        if (!File.Exists(Path.Combine(Resources.Root, "GameData.json")))
            for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, "src", "Resources", "GameData.json"))) { Resources.Root = Path.Combine(dir.FullName, "src", "Resources"); break; }
        SceneManager.SceneBuilder = BuildScene;
        BuildScene(0);
    }

    static void BuildScene(int index)
    {
        Debug.Log("[host] scene " + index);
        if (index == 0) { Root("LoadMainScena").AddComponent<LoadMainScena>(); Activate(); return; }

        var data = Root("DataProvider").AddComponent<DataProvider>();

        var mainCamera = Root("Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.tag = "MainCamera";

        var ui = Root("UI Root");
        var uiCamera = Child(ui, "Camera");
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();
        var shared = uiCamera.AddComponent<SharedObjects>();
        shared.GuiWindows = Child(uiCamera, "GuiWindows").transform;
        shared.GuiMainMenu = Child(uiCamera, "GuiMainMenu").transform;
        var mm = uiCamera.AddComponent<MainMenuController>();
        mm.popupManager = Child(uiCamera, "PopupManager").AddComponent<PopupManager>();
        mm.GuiBlocker = Child(uiCamera, "GuiBlocker");
        var start = Child(shared.GuiMainMenu.gameObject, "StartMenuControls").AddComponent<StartMenuController>();

        var loader = Root("Loader");
        loader.AddComponent<Camera>();
        loader.AddComponent<UIPanel>();
        var loaderService = loader.AddComponent<LoaderService>();
        loaderService.informers = new LoaderInformer[0];

        var rootModel = Root("RootModel").AddComponent<RootModel>();
        rootModel.view = rootModel.gameObject.AddComponent<NguiRootContext>();

        var world = Root("World");
        var app = Child(world, "ApplicationManager").AddComponent<ApplicationManager>();
        app.loader = loaderService;
        app.soundManager = Child(app.gameObject, "SoundManager");
        app.gameObjectPool = Child(app.gameObject, "GameObjectPool").AddComponent<GameObjectPool>();
        app.otherDecor = new[] { Unique("OtherDecor", 0), Unique("OtherDecor", 1, typeof(CampLimitsManager)), Unique("OtherDecor", 2, typeof(PlanetUndergroundSource)) };
        Child(app.otherDecor[0].prefab, "Core").AddComponent<Core>();

        // Last to wake, as in the scene: the container's services reach RootModel.instance while Main is built.
        Root("GameContext").AddComponent<GameContext>();
        Activate();
        DataProvider.LoadFrom(File.ReadAllText(Path.Combine(Resources.Root, "GameData.json")));
    }

    // A blank placeholder prefab (an asset, not in the scene) with the components the code looks up on its copies.
    static GameObject Prefab(string name, params Type[] components)
    {
        var g = Resources.Load<GameObject>("Prefabs/" + name);
        foreach (var t in components) if (!g.GetComponent(t)) Filled(g.AddComponent(t));
        return g;
    }
    static UniquePrefab Unique(string kind, int id, params Type[] components) => new UniquePrefab { uniqueId = id, prefab = Prefab(kind + id, components) };

    // Unity's deserializer leaves no serialized array, list or string null: empty ones stand for what the inspector left empty.
    static T Filled<T>(T c) where T : Component
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.IsNotSerialized || f.IsInitOnly || f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) || f.FieldType == typeof(string)) f.SetValue(c, f.FieldType == typeof(string) ? "" : Activator.CreateInstance(f.FieldType));
            }
        return c;
    }

    static readonly List<GameObject> roots = new System.Collections.Generic.List<GameObject>();

    // Scene objects are made inactive and switched on together once their fields are set, as a loaded scene wakes.
    static GameObject Root(string name) { var g = new GameObject(name); g.SetActive(false); roots.Add(g); return g; }
    static GameObject Child(GameObject parent, string name) { var g = new GameObject(name); g.transform.SetParent(parent.transform, false); return g; }
    static void Activate()
    {
        foreach (var g in roots) foreach (var c in g.GetComponentsInChildren<Component>(true)) Filled(c);
        foreach (var g in roots) g.SetActive(true);
        roots.Clear();
    }
}
