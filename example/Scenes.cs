// Stands in for the engine's scenes and prefabs, which the engine would load from its own files.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes {
    public const int GroundLayer = 8;

    /// <summary>Registers what the engine would load, and the scenes by build index.</summary>
    public static void Setup(string dataPath) {
        Application.dataPath = dataPath;
        Host.Register("SourceMat", new Material { name = "SourceMat" });
        GameObject basic = new GameObject("ObjectBasic");
        basic.AddComponent<MeshFilter>();
        basic.AddComponent<MeshRenderer>();
        Host.Register("ObjectBasic", basic);
        // Prefabs is lazy, so each prefab, children included, is built and then registered before
        // the next one is built; registering takes it out of the scene, and the same object is
        // stored under both paths.
        foreach (GameObject prefab in Prefabs()) {
            Host.Register("Assets_Packed/Pref/" + prefab.name, prefab);
            Host.Register("asset.unity3d/" + prefab.name, prefab);
        }
        // Build indexes follow this order: Menu 0, Loader 1, Level 2, TBC 3, and
        // Application.LoadLevel(int) looks them up in Host.sceneNames.
        Host.AddScene("Menu", BuildMenu);
        Host.AddScene("Loader", BuildLoader);
        Host.AddScene("Level", BuildLevel);
        Host.AddScene("TBC", BuildTbc);
    }

    static void BuildMenu() {
        new GameObject("Menu").AddComponent<Menu>().texturs_butt = new Texture2D[] { new Texture2D(200, 50), new Texture2D(200, 50), new Texture2D(64, 64) };
    }

    static void BuildLoader() {
        GameObject loader = new GameObject("Loader");
        loader.AddComponent<AudioSource>();
        loader.AddComponent<LoaderRes>();
    }

    static void BuildLevel() {
        GameObject level = new GameObject("Level");
        level.layer = GroundLayer;
        level.AddComponent<Level>();
        // While disabled, GenerateMesh gets no Start or Update from Host.Frame until something
        // enables it.
        level.AddComponent<GenerateMesh>().enabled = false;
        new GameObject("Objects").AddComponent<Object_get>();
        GameObject camera = new GameObject("Main Camera");
        // Camera.mainCamera only returns a camera whose object is active and carries this tag.
        camera.tag = "MainCamera";
        // With the 800 by 480 screen this shows 61.44 units high and 61.44 × 800 / 480 = 102.4
        // units wide.
        camera.AddComponent<Camera>().orthographicSize = 30.72f;
        camera.AddComponent<Camera_contrl>();
    }

    static void BuildTbc() {
        new GameObject("TBC").AddComponent<TBC>().texture = new Texture2D(800, 480);
    }

    /// <summary>A quad drawn with the atlas frames given, or with the one named as the object.</summary>
    public static GameObject Sprite(string name, params string[] frames) {
        GameObject go = new GameObject(name);
        go.AddComponent<MeshFilter>();
        go.AddComponent<MeshRenderer>();
        // Sprite("Coin") gets the frames {"Coin"}, while Sprite("Key", "KeyItem") gets
        // {"KeyItem"}.
        go.AddComponent<Sprite_mesh>().animFrameName = frames.Length > 0 ? frames : new[] { name };
        return go;
    }

    static GameObject Box(GameObject go, float width, float height, bool trigger, string tag = "Untagged") {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The box is 2 deep along z, so Box(go, 3, 3, ...) gives a 3 × 3 × 2 box centred on the
        // object.
        box.size = new Vector3(width, height, 2);
        box.isTrigger = trigger;
        go.tag = tag;
        return go;
    }

    static GameObject With<T>(GameObject go) where T : Component {
        go.AddComponent<T>();
        return go;
    }

    static IEnumerable<GameObject> Prefabs() {
        GameObject player = new GameObject("PLayer");
        CharacterController controller = player.AddComponent<CharacterController>();
        controller.radius = 1;
        controller.height = 3;
        player.AddComponent<AudioSource>();
        // The touch flags are read in Player's Update and cleared in its LateUpdate, so Controller runs first.
        player.AddComponent<Controller>().rects = new[] { new Rect(10, 390, 80, 80), new Rect(100, 390, 80, 80), new Rect(710, 390, 80, 80), new Rect(730, 10, 64, 64) };
        player.AddComponent<Player>();
        player.AddComponent<PlayerAdvenced>();
        // The child is parented before the yield, so Host.Register takes it out of the scene
        // together with the player instead of leaving it behind.
        Sprite("SpritePL", "PLayer").transform.parent = player.transform;
        yield return player;

        // The coin is kept in a variable because the Rock prefab below points its Create at this
        // coin's transform.
        GameObject coin = Box(Sprite("Coin"), 2, 2, true);
        yield return coin;
        yield return Box(Sprite("Star"), 2, 2, true);
        yield return Box(Sprite("Live"), 2, 2, true);
        yield return Box(Sprite("Key", "KeyItem"), 2, 2, true);
        yield return Box(Sprite("Lock_door1"), 2, 6, false);
        yield return With<Cell_create>(Box(Sprite("Cell"), 3, 3, false));
        yield return With<Helix>(Box(Sprite("Helix"), 2, 1, true));
        yield return With<ButtonPress>(Box(Sprite("Button"), 2, 1, true, "Trigger"));
        yield return With<Platform>(Box(Sprite("PlatformDynamic"), 8, 1, false));
        yield return With<NextLVL>(Box(Sprite("Nextlevel"), 4, 6, true));
        yield return With<transfported>(Sprite("Parents"));
        GameObject vagon = Box(Sprite("Vagon"), 6, 3, true);
        // 1 << 8 = 256 selects the ground layer alone.
        vagon.AddComponent<Vagon>().mask.value = 1 << GroundLayer;
        yield return vagon;
        yield return Box(Sprite("TNT"), 2, 2, false, "Damage");
        yield return Box(Sprite("Spikes"), 4, 1, true, "Damage");
        yield return Box(Sprite("Water"), 8, 4, true, "Water");
        yield return With<DangerTimer>(Sprite("Bomb"));
        yield return With<Droped>(Box(Sprite("Stone"), 3, 3, false, "Damage"));

        GameObject bridge = new GameObject("Most");
        bridge.AddComponent<Most>();
        Sprite("Join", "Bridge").transform.parent = bridge.transform;
        Sprite("Gear").transform.parent = bridge.transform;
        // This is the only sprite here given two frames, LED_off then LED_on.
        GameObject led = Sprite("LED", "LED_off", "LED_on");
        led.GetComponent<Sprite_mesh>().activ = false;
        led.GetComponent<Sprite_mesh>().animSpeed = 2;
        led.transform.parent = bridge.transform;
        yield return bridge;

        GameObject rock = Box(Sprite("Rock"), 3, 3, false, "Trigger");
        rock.AddComponent<Rigidbody>().isKinematic = true;
        rock.AddComponent<Rock>().Create = coin.transform;
        yield return rock;

        GameObject grass = new GameObject("Grass");
        grass.AddComponent<MeshFilter>();
        grass.AddComponent<MeshRenderer>();
        Sprite_mesh2 clipped = grass.AddComponent<Sprite_mesh2>();
        clipped.animFrameName = new[] { "Grass" };
        // 1 | 1 << 8 = 257 selects layer 0 and the ground layer.
        clipped.mask.value = 1 | 1 << GroundLayer;
        yield return grass;
    }
}
