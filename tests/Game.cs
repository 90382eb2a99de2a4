using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty scene and a reset GlobalCode, with the example's scenes and prefabs.</summary>
public abstract class Game {
    protected static readonly string DataPath = FindData();

    protected Game() {
        Host.Reset();
        GlobalCode.Clear();
        GlobalCode.sounds.Clear();
        GlobalCode.Reset();
        GlobalCode.levelLoad = string.Empty;
        GlobalCode.EditorMode = false;
        GlobalCode.objectShift = 0;
        GlobalCode.objectsFile = null;
        GlobalCode.LevelCollide = null;
        Screen.width = 800;
        Screen.height = 480;
        Scenes.Setup(DataPath);
    }

    static string FindData() {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "Assets", "Resources"))) dir = Path.GetDirectoryName(dir);
        return Path.Combine(dir, "Assets");
    }

    protected static void Frames(int n) {
        for (int i = 0; i < n; i++) Host.Frame();
    }

    protected static void Touch(float x, float y) {
        Host.touches.Clear();
        Host.touches.Add(new Touch { fingerId = 1, position = new Vector2(x, Screen.height - y) });
    }

    protected static GUI.Call Drawn(string kind, string text) {
        return Host.guiCalls.Find(c => c.kind == kind && c.text == text);
    }

    /// <summary>What the editor does for a [ContextMenu] item.</summary>
    protected static void Command(object target, string item) {
        foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
            ContextMenu menu = m.GetCustomAttribute<ContextMenu>();
            if (menu != null && menu.menuItem == item) {
                m.Invoke(target, null);
                return;
            }
        }
        throw new MissingMethodException(item);
    }

    /// <summary>A culture whose decimal mark is the comma, for the rest of the test.</summary>
    protected static void CommaCulture() {
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
    }

    /// <summary>A data folder of the test's own, for what the editor tools write.</summary>
    protected static string TempData() {
        Application.dataPath = Directory.CreateTempSubdirectory().FullName;
        return Application.dataPath;
    }

    /// <summary>Scene 1 loads the level's data until it offers PLAY.</summary>
    protected static void LoadData(string level = "Level1_Files") {
        GlobalCode.levelLoad = level;
        Host.Open("Loader");
        for (int i = 0; i < 60 && Drawn("Button", "PLAY") == null; i++) Host.Frame();
    }

    /// <summary>An empty scene with the level's data loaded.</summary>
    protected static void Stage() {
        LoadData();
        Host.Reset();
    }

    protected static void Near(Vector3 expected, Vector3 actual) {
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
    }

    /// <summary>The loaded level in scene 2, after its first frame.</summary>
    protected static GameObject OpenLevel() {
        LoadData();
        Host.Open("Level");
        Host.Frame();
        return GameObject.Find("PLayer");
    }

    /// <summary>A prefab placed in a scene of its own, after the level's data is loaded.</summary>
    protected static T Place<T>(string prefab, Vector3 position) where T : Component {
        Transform t = (Transform)UnityEngine.Object.Instantiate(Resources.Load("Assets_Packed/Pref/" + prefab, typeof(Transform)), position, Quaternion.identity);
        t.name = prefab;
        return t.GetComponent<T>();
    }

    /// <summary>A ground of the level's kind: GenerateMesh over one point list.</summary>
    protected static GameObject Ground(string points) {
        GameObject ground = new GameObject("Level");
        ground.layer = Scenes.GroundLayer;
        ground.AddComponent<GenerateMesh>().fileAsset = new TextAsset("[MESH]\r\n" + points.Replace(";", "\r\n") + "\r\n[END]\r\n");
        return ground;
    }
}
