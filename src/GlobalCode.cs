/*
 * Keeps the game's shared state in static fields (atlas entries, materials, spawned objects,
 * sounds, counters and level text assets), which other scripts such as Level read directly.
 * AddToList turns a text description into TextureAtlas entries, each tied to a material by index
 * and carrying a ready quad mesh scaled by scale_world. GetAtlas finds an entry's index by name,
 * and GetAtlasMat and GetAtlasMesh resolve an index to the material and mesh. Level reads the
 * Atlas list as a fixed layout and places one textured panel per front entry with a background
 * behind it. Helix only draws an editor gizmo.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class GlobalCode {

    /// <summary>
    /// Entries are addressed by list index; Level expects objectShift leading entries, then 13
    /// front panels, then the background panels.
    /// </summary>
    public static List<TextureAtlas> Atlas = new List<TextureAtlas>();
    public static List<Material> materials = new List<Material>();
    public static List<Transform> objects = new List<Transform>();
    public static List<AudioClip> sounds = new List<AudioClip>();
    public static string levelLoad = string.Empty;
    public static AssetBundle assets;
    public static int Lives = 4;
    public static int Coins = 0;
    public static int Stars = 0;
    public static bool EditorMode = false;
    public static int objectShift = 0;

    public static TextAsset objectsFile = null;
    public static TextAsset LevelCollide = null;

    /// <summary>
    /// Converts texture pixels to world units: 1024 pixels become 1024 * 0.04 = 40.96 units.
    /// </summary>
    public static float scale_world = 0.04f;

    /// <summary>
    /// Sets Lives to 3 and clears coins and stars; sounds, atlases and the other fields keep their
    /// values.
    /// </summary>
    public static void Reset() {
        Lives = 3;
        Coins = 0;
        Stars = 0;
    }
    /// <summary>
    /// Coin, Live and Star add N to their counter; a negative N subtracts, and nothing limits the
    /// result.
    /// </summary>
    public static void Coin(int N) {
        Coins += N;
    }
    public static void Live(int N) {
        Lives += N;
    }
    public static void Star(int N) {
        Stars += N;
    }

    /// <summary>
    /// The same location as AssetbundleBaseURLnotFile, written as a file URL.
    /// </summary>
    public static string AssetbundleBaseURL {
        get {
            return
            "File:///" +
            AssetbundleBaseURLnotFile;
        }
    }

    public static string AssetbundleBaseURLnotFile {
        get {
            // Android uses a fixed storage folder; every other platform builds the location from
            // Application.dataPath.
            if (Application.platform == RuntimePlatform.Android) {
                return "mnt/sdcard/Android/data/com.TELNEVIO.Platfor/";
            }
            return Application.dataPath + "../../Android/data/com.TELNEVIO.Platfor/";
        }
    }

    /// <summary>
    /// AtlasNum indexes Atlas and the entry's materialID then indexes materials, so both lists must
    /// already hold those positions.
    /// </summary>
    public static Material GetAtlasMat(int AtlasNum) {
        return materials[Atlas[AtlasNum].materialID];
    }

    public static Mesh GetAtlasMesh(int AtlasNum) {
        return Atlas[AtlasNum].mesh;
    }

    /// <summary>
    /// Linear search by exact name where the first match wins; a missing name returns 0, the first
    /// entry, rather than failing.
    /// </summary>
    public static int GetAtlas(string AtlasName) {
        for (int i = 0; i < Atlas.Count; i++) {
            if (Atlas[i].Name == AtlasName) {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Empties the atlas, material and object lists but leaves sounds, counters and text assets
    /// untouched.
    /// </summary>
    public static void Clear() {
        Atlas.Clear();
        materials.Clear();
        objects.Clear();
    }

    /// <summary>
    /// Reads blocks of four lines: a line reading Texture, then the name, then x,y,width,height of
    /// the UV rectangle, then scaleX,scaleY,offsetX,offsetY. All other lines are skipped.
    /// </summary>
    public static void AddToList(List<TextureAtlas> ListAtlas, TextAsset asset) {
        string[] line = asset.text.Split('\n');
        // The piece after the final newline is never read as a line, so the text should end with a
        // newline, and each block needs its three following lines present.
        for (int i = 0; i < line.Length - 1; i++) {
            // Drops each line's last character, which is the carriage return when lines end in
            // CRLF, before matching against Texture.
            string temp = line[i].Remove(line[i].Length - 1);
            switch (temp) {
                case "Texture":
                    string Name = string.Empty;
                    Rect uvpos = new Rect(0, 0, 1, 1);
                    Vector2 scale = Vector2.zero;
                    Vector2 offset = Vector2.zero;
                    Name = line[i + 1].Remove(line[i + 1].Length - 1);
                    string[] rect = line[i + 2].Split(',');
                    uvpos.x = float.Parse(rect[0], CultureInfo.InvariantCulture);
                    uvpos.y = float.Parse(rect[1], CultureInfo.InvariantCulture);
                    uvpos.width = float.Parse(rect[2], CultureInfo.InvariantCulture);
                    uvpos.height = float.Parse(rect[3], CultureInfo.InvariantCulture);
                    rect = line[i + 3].Split(',');
                    scale.x = float.Parse(rect[0], CultureInfo.InvariantCulture);
                    scale.y = float.Parse(rect[1], CultureInfo.InvariantCulture);
                    offset.x = float.Parse(rect[2], CultureInfo.InvariantCulture);
                    offset.y = float.Parse(rect[3], CultureInfo.InvariantCulture);
                    // Each entry takes the last material added, so its material must be appended
                    // to materials before AddToList runs. Scale and offset are converted from
                    // pixels, so a scale of 1024,768 becomes 40.96,30.72.
                    ListAtlas.Add(new TextureAtlas(Name, (materials.Count - 1), uvpos, scale * scale_world, offset * scale_world));
                    // Together with the loop's own increment, this moves past the name and both
                    // number lines to the line after the block.
                    i += 3;
                    break;
                default:
                    break;
            }
        }


    }
}

/// <summary>
/// Holds one atlas region and a quad mesh for it: the UVs cover the region, and the vertices span
/// textureScale, shifted by -Offset.
/// </summary>
public class TextureAtlas {
    /// <summary>
    /// Unit square corners in the order bottom-left, bottom-right, top-left, top-right; the
    /// triangles and UVs use the same order.
    /// </summary>
    private Vector3[] vertexpos = { Vector2.zero, Vector2.right, Vector2.up, Vector2.one };
    private int[] triangles = { 0, 3, 1, 3, 0, 2 };
    /// <summary>
    /// Every normal points along -z, toward a camera that looks down +z.
    /// </summary>
    private Vector3[] normals = { Vector3.back, Vector3.back, Vector3.back, Vector3.back };
    private Vector2[] uvcord = { Vector2.zero, Vector2.right, Vector2.up, Vector2.one };
    public int materialID;
    public string Name = string.Empty;
    public Rect Uvpos;
    public Vector2 Offset;
    public Vector2 textureScale;
    public Mesh mesh = new Mesh();

    public TextureAtlas(string name, int matID, Rect uvpos, Vector2 scale, Vector2 offset) {
        materialID = matID;
        Name = name;
        Uvpos = uvpos;
        textureScale = scale;
        Offset = offset;
        // Maps the quad's corners to the region's corners; a region of 0.5,0,0.5,0.5 gives UVs
        // from (0.5,0) to (1,0.5).
        uvcord[0].x = uvpos.x;
        uvcord[0].y = uvpos.y;
        uvcord[1].x = uvpos.x + uvpos.width;
        uvcord[1].y = uvpos.y;
        uvcord[2].x = uvpos.x;
        uvcord[2].y = uvpos.y + uvpos.height;
        uvcord[3].x = uvpos.x + uvpos.width;
        uvcord[3].y = uvpos.y + uvpos.height;
        // Example: scale (40.96, 30.72) and offset (20.48, 15.36) place the corners from (-20.48,
        // -15.36) to (20.48, 15.36), centred on the origin.
        for (int i = 0; i < vertexpos.Length; i++) {
            vertexpos[i][0] = (vertexpos[i][0]*textureScale.x)- Offset.x;
            vertexpos[i][1] = (vertexpos[i][1] * textureScale.y) - Offset.y;
        }
        mesh.name = Name;
        mesh.vertices = vertexpos;
        mesh.triangles = triangles;
        mesh.normals = normals;
        mesh.uv = uvcord;
    }
    public TextureAtlas() { }

    /// <summary>
    /// Repeats the constructor's steps for objects built with the empty constructor; it scales
    /// vertexpos as it stands, so it expects the unit square it starts with.
    /// </summary>
    public void Init(string name, int matID, Rect uvpos, Vector2 scale, Vector2 offset) {
        materialID = matID;
        Name = name;
        Uvpos = uvpos;
        textureScale = scale;
        Offset = offset;
        uvcord[0].x = uvpos.x;
        uvcord[0].y = uvpos.y;
        uvcord[1].x = uvpos.x + uvpos.width;
        uvcord[1].y = uvpos.y;
        uvcord[2].x = uvpos.x;
        uvcord[2].y = uvpos.y + uvpos.height;
        uvcord[3].x = uvpos.x + uvpos.width;
        uvcord[3].y = uvpos.y + uvpos.height;
        for (int i = 0; i < vertexpos.Length; i++) {
            vertexpos[i][0] = (vertexpos[i][0] * textureScale.x) - Offset.x;
            vertexpos[i][1] = (vertexpos[i][1] * textureScale.y) - Offset.y;
        }
        mesh.name = Name;
        mesh.vertices = vertexpos;
        mesh.triangles = triangles;
        mesh.normals = normals;
        mesh.uv = uvcord;
    }
}

public class Helix : MonoBehaviour {
    public float Power = 20f;
    float f1 = 160f;
    float f2 = 0.3f;

    public Helix() { }
    public void Set(float Pow) {
        Power = Pow;
    }

    void OnDrawGizmos() {
        Gizmos.color = Color.green;
        // The sphere sits Power * f2 above the object because f1 cancels out, so Power 20 gives 20
        // * 0.3 = 6 units.
        Gizmos.DrawWireSphere(transform.position + (Vector3.up * f1 * (Power / f1) * f2), 0.5f);
    }

}

public class Level : MonoBehaviour {
    public int ShiftBack = 0;
    public int shiftToTexLevel = 0;
    GameObject pref;
    Transform objP;
    [HideInInspector] public float Width = 0;
    float frameTime = -1;

    public Level() { }

    void Start() {
        shiftToTexLevel = GlobalCode.objectShift;
        // The loop below runs Atlas.Count - objectShift - ShiftBack = 13 times, so ShiftBack
        // counts the background entries after the 13 front ones. It must be at least 1, because i
        // % ShiftBack divides by it.
        ShiftBack = GlobalCode.Atlas.Count - (GlobalCode.objectShift + 13);
        // The asset is set before the component is enabled because GenerateMesh.Start loads from
        // fileAsset.
        GetComponent<GenerateMesh>().fileAsset = GlobalCode.LevelCollide;
        GetComponent<GenerateMesh>().enabled = true;
        pref = (GameObject)Resources.Load("ObjectBasic", typeof(GameObject));
        objP = transform;
        objP.gameObject.isStatic = true;
        frameTime = GlobalCode.Atlas.Count;
        for (int i = 0; i < GlobalCode.Atlas.Count - shiftToTexLevel - ShiftBack; i++) {
            // Panels are 2048 pixels apart, centred at x = 40.96 + 81.92 * i and y = 30.72, with
            // front panels at z = 2 and backgrounds at z = 4.
            LoadGraphObj(shiftToTexLevel + i, new Vector3(1024*GlobalCode.scale_world + (2048 * GlobalCode.scale_world * i), 768 * GlobalCode.scale_world, 2), "Level_" + i);
            // Background indices start after the 13 front entries and cycle: with ShiftBack 3,
            // panels 0 to 12 use backgrounds 0, 1, 2, 0, 1 and so on.
            LoadGraphObj((shiftToTexLevel + i%ShiftBack + 13), new Vector3(1024 * GlobalCode.scale_world + (2048 * GlobalCode.scale_world * i), 768 * GlobalCode.scale_world, 4), "Level_Back_" + i);
                       
        }

        // Thirteen panels of 81.92 units each: 13 * 81.92 = 1064.96.
        Width = 1064.96f;
    }

    /// <summary>
    /// Clones the ObjectBasic prefab at offset under this level and gives it a Sprite_mesh whose
    /// only frame is atlas index Tex, with activ set to false.
    /// </summary>
    public void LoadGraphObj(int Tex, Vector3 offset, string name) {
        GameObject go = (GameObject)Instantiate(pref, offset, Quaternion.Euler(Vector3.zero));
        go.name = name;
        Sprite_mesh sml = go.AddComponent<Sprite_mesh>();
        go.transform.parent = objP.transform;
        go.isStatic = true;
        sml.animFrame = new int[] { Tex };
        sml.activ = false;
    }

    void Update() {
        // Frame time measured in units of 1/60 s, so 60 / frameTime gives frames per second.
        frameTime = (Time.deltaTime * 60);
    }
    void OnGUI() {
        // Example: a deltaTime of 0.02 gives a frameTime of 1.2 and a label of 50.
        GUI.Label(new Rect(5,5,30,30),((int)(60/frameTime)).ToString());
    }
}
