/*
 * Turns lists of 3D points into a world collision mesh and provides editor tools for authoring
 * those points. Model_Gen treats each child of its object as a group and each grandchild as a
 * point, draws them as gizmos, and writes them as [MESH] blocks of (x, y, z) lines ending in
 * [END]; it can also rebuild the hierarchy from such text. LevelCollide parses that text into
 * point groups. On Start, GenerateMesh loads its fileAsset through LevelCollide, feeds every group
 * to GeneratedMeshWorld and installs the resulting mesh in a MeshCollider, adding one if needed.
 * Separately, mesh2D builds meshes out of axis-aligned quads.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Builds a mesh from quads of four vertices and two triangles each; the unit quad spans x 0..1 and
/// y 0..-1, hanging below its origin, with UV (0,1) at its top-left corner.
/// </summary>
public class mesh2D {
    Mesh msh;
    Vector3[] vert = { Vector3.zero, Vector3.right, Vector3.down, Vector3.right + Vector3.down };
    int[] tria = { 0, 1, 2, 2, 1, 3 };
    Vector3[] norm = { -Vector3.forward, -Vector3.forward, -Vector3.forward, -Vector3.forward };
    Vector2[] uv = { Vector2.up, Vector2.one, Vector2.zero, Vector2.right };

    /// <summary>
    /// Scales the unit quad, then moves it by offSet, subtracting x and adding y and z; scale (2,3)
    /// with offSet (1,1,0) gives corners from (-1,1) to (1,-2).
    /// </summary>
    public mesh2D(Vector3 offSet, Vector2 scale) {
        msh = new Mesh();
        // Scales the corners of the vert field in place.
        for (int i = 0; i < vert.Length; i++) {
            vert[i][0] *= scale[0];
            vert[i][1] *= scale[1];
            vert[i][0] -= offSet[0];
            vert[i][1] += offSet[1];
            vert[i][2] += offSet[2];
        }
        msh.vertices = vert;
        msh.triangles = tria;
        msh.normals = norm;
        msh.uv = uv;
    }
    /// <summary>
    /// Scales only, so the quad keeps its top-left corner at the origin.
    /// </summary>
    public mesh2D(Vector2 scale) {
        msh = new Mesh();
        for (int i = 0; i < vert.Length; i++) {
            vert[i][0] *= scale[0];
            vert[i][1] *= scale[1];
        }
        msh.vertices = vert;
        msh.triangles = tria;
        msh.normals = norm;
        msh.uv = uv;
    }
    /// <summary>
    /// Starts with an empty mesh, so mesh2DAdd can append quads from nothing.
    /// </summary>
    public mesh2D() {
        msh = new Mesh();
    }
    /// <summary>
    /// Returns a new array holding vect3's items followed by vect3to's; neither input is changed.
    /// </summary>
    Vector3[] join(Vector3[] vect3, Vector3[] vect3to) {
        Vector3[] temp = new Vector3[vect3.Length + vect3to.Length];
        for (int i = 0; i < temp.Length; i++) {
            if (i < vect3.Length) {
                temp[i] = vect3[i];
            }
            else {
                temp[i] = vect3to[i - vect3.Length];
            }
        }
        return temp;
    }
    Vector2[] join(Vector2[] vect3, Vector2[] vect3to) {
        Vector2[] temp = new Vector2[vect3.Length + vect3to.Length];
        for (int i = 0; i < temp.Length; i++) {
            if (i < vect3.Length) {
                temp[i] = vect3[i];
            }
            else {
                temp[i] = vect3to[i - vect3.Length];
            }
        }
        return temp;
    }
    /// <summary>
    /// Offsets the appended indices by tria.Length / 3 * 2, which is the vertex count when every
    /// piece is a quad: one quad's 6 indices give 4, so a second quad becomes 4,5,6,6,5,7.
    /// Debug.Log writes the existing triangle count.
    /// </summary>
    int[] join(int[] tria, int[] triato) {
        int[] temp = new int[tria.Length + triato.Length];
        Debug.Log(tria.Length / 3);
        for (int i = 0; i < temp.Length; i++) {
            if (i < tria.Length) {
                temp[i] = tria[i];
            }
            else {
                temp[i] = triato[i - tria.Length] + tria.Length / 3 * 2;
            }
        }
        return temp;
    }
    int[] shift(int[] tria, int[] triato) {
        int[] temp = new int[triato.Length];
        for (int i = 0; i < temp.Length; i++) {
            temp[i] = triato[i] + tria.Length / 3 * 2;
        }
        return temp;
    }

    /// <summary>
    /// Restores only the vert field to the unit corners; msh and the other arrays stay as they are.
    /// </summary>
    public void reset() {
        vert = new Vector3[] { Vector3.zero, Vector3.right, Vector3.down, Vector3.right + Vector3.down };
    }

    public void mesh2DAdd(Vector2 scale) {
        mesh2DAdd(Vector2.zero, scale);
    }

    /// <summary>
    /// Unlike the constructor, this adds pos in x and subtracts it in y, so a positive pos.y moves
    /// the quad down. The local arrays shadow the fields, leaving the fields unchanged. Vertices
    /// are assigned before triangles, so the new indices refer to vertices that already exist.
    /// </summary>
    public void mesh2DAdd(Vector3 pos, Vector2 scale) {
        Vector3[] vert = { Vector3.zero, Vector3.right, Vector3.down, Vector3.right + Vector3.down };
        int[] tria = { 0, 1, 2, 2, 1, 3 };
        Vector3[] norm = { -Vector3.forward, -Vector3.forward, -Vector3.forward, -Vector3.forward };
        Vector3[] temp = msh.normals;
        Vector2[] uv = { Vector2.up, Vector2.one, Vector2.zero, Vector2.right };
        Vector2[] tempuv = msh.uv;
        for (int i = 0; i < vert.Length; i++) {
            vert[i][0] *= scale[0];
            vert[i][1] *= scale[1];
            vert[i][0] += pos[0];
            vert[i][1] -= pos[1];
            vert[i][2] += pos[2];
        }
        msh.vertices = join(msh.vertices, vert);
        msh.triangles = join(msh.triangles, tria);
        msh.normals = join(temp, norm);
        msh.uv = join(tempuv, uv);
    }

    public Mesh mesh {
        get { return msh; }
    }
}
/// <summary>
/// Runs in edit mode as well as play mode, so Update keeps objects in step with the children while
/// authoring.
/// </summary>
[ExecuteInEditMode]
public class Model_Gen : MonoBehaviour {
    Transform[] objects = new Transform[0];
    int prevchild;
    public TextAsset fileAsset = null;
    public string file = "level.txt";
    [HideInInspector] public LevelCollide lvlcoll = new LevelCollide();

    private void OnDrawGizmos() {

        // objects stays empty until Update or Load fills it.
        foreach (Transform item in objects) {
            if (item != null) {
                Transform old = null;
                Gizmos.DrawSphere(item.position, 0.5f);
                // Draws each point and a line from the previous one, so a group shows as an open
                // polyline in child order.
                for (int i = 0; i < item.childCount; i++) {
                    Gizmos.DrawWireSphere(item.GetChild(i).position, 0.25f);
                    if (old != null) {
                        Gizmos.DrawLine(old.position, item.GetChild(i).position);
                    }
                    old = item.GetChild(i);
                }
            }
        }
    }

    void OnDrawGizmosSelected() {
        Gizmos.color = Color.yellow;
        foreach (Transform item in objects) {

            Transform old = null;
            Gizmos.DrawSphere(item.position, 0.5f);
            for (int i = 0; i < item.childCount; i++) {
                Gizmos.DrawWireSphere(item.GetChild(i).position, 0.25f);
                if (old != null) {
                    Gizmos.DrawLine(old.position, item.GetChild(i).position);
                }
                old = item.GetChild(i);
            }
        }
    }

    [ContextMenu("Save")]
    void Save() {
        Save(file);
    }
    [ContextMenu("Load")]
    void Load() {
        Load(fileAsset.text);
    }

    /// <summary>
    /// Builds a Mesh_i child for each group and a Point_n grandchild for each point, offset from
    /// this object's position; existing children are not removed.
    /// </summary>
    void Load(string fileN) {
        lvlcoll.LoadS(fileN);
        objects = new Transform[lvlcoll.Get()];
        for (int i = 0; i < lvlcoll.Get(); i++) {
            objects[i] = new GameObject("Mesh_"+i).transform;
            objects[i].position = transform.position;
            objects[i].parent = transform;
            foreach (Vector3 item in lvlcoll.Get(i)) {
                Transform T = new GameObject("Point_"+objects[i].childCount).transform;
                T.position = transform.position+item;
                T.parent = objects[i];
            }
        }


    }

    /// <summary>
    /// Writes to Application.dataPath plus the file name, replacing any existing file; points are
    /// stored relative to this object, matching how Load adds them back to its position.
    /// </summary>
    void Save(string fileN) {
        List<string> vs = new List<string>();
        foreach (Transform item in objects) {
            vs.Add("[MESH]");
            for (int i = 0; i < item.childCount; i++) {
                // Vector3.ToString gives "(x, y, z)", which is the form LoadS parses. "R" keeps every
                // digit that the point needs.
                vs.Add((item.GetChild(i).position - transform.position).ToString("R"));
            }
        }
        vs.Add("[END]");
        System.IO.File.WriteAllLines(Application.dataPath + "/" + fileN, vs.ToArray());
    }

    /// <summary>
    /// Returns world positions, not the relative ones that Save writes; ID indexes objects, which
    /// Update or Load fills.
    /// </summary>
    public Vector3[] GeneratePos(int ID) {
        Vector3[] temp = new Vector3[objects[ID].childCount];
        for (int i = 0; i < temp.Length; i++) {
            temp[i] = objects[ID].GetChild(i).position;
        }

        return temp;
    }

    void Update() {
        // Rebuilds the list only when the child count changes, so swapping children while keeping
        // the count is not picked up.
        if (prevchild != transform.childCount) {
            prevchild = transform.childCount;
            objects = new Transform[prevchild];
            for (int i = 0; i < prevchild; i++) {
                objects[i] = transform.GetChild(i).transform;
            }
        }
    }
}

/// <summary>
/// Holds point groups in file order; Add() opens a new group and Add(Vector3) appends to the newest
/// one, so a group must be opened before its first point.
/// </summary>
public class LevelCollide {
    private List<vec3mass> list = new List<vec3mass>();

    public LevelCollide() { }

    public void Clear() {
        list.Clear();
    }

    public void Load(string file) {
        string text = System.IO.File.ReadAllText(file);
        LoadS(text);
    }

    /// <summary>
    /// Clears first, so each call replaces the groups. Lines other than [MESH], [END] and bracketed
    /// points are ignored, and nothing after [END] is read.
    /// </summary>
    public void LoadS(string Text) {
        Clear();
        string[] add = Text.Split('\n');
        Vector3 temp = Vector3.zero;
        string line = string.Empty;
        foreach (string item in add) {
            // Drops the "\r" of "\r\n" endings, so lines ending in "\n" only read the same.
            line = item.TrimEnd('\r');
            if (line == "[END]") {
                break;
            }
            else if (line == "[MESH]") {
                Add();
            }
            else if (line.StartsWith("(") && line.EndsWith(")")) {
                // Example: (1.5, -2, 0) becomes 1.5, -2, 0) here; the first comma yields 1.5, the
                // second yields -2 with its leading space, and the text before ) yields 0.
                line = line.Remove(0, 1);
                // The numbers are read with the invariant culture's decimal point, whatever the
                // machine's culture.
                temp[0] = float.Parse(line.Substring(0, line.IndexOf(",")), CultureInfo.InvariantCulture);
                line = line.Remove(0, line.IndexOf(",") + 1);
                temp[1] = float.Parse(line.Substring(0, line.IndexOf(",")), CultureInfo.InvariantCulture);
                line = line.Remove(0, line.IndexOf(",") + 1);
                temp[2] = float.Parse(line.Substring(0, line.IndexOf(")")), CultureInfo.InvariantCulture);
                // temp is a struct, so Add stores a copy, and reusing temp for the next line does
                // not alter points already stored.
                Add(temp);
            }
        }
    }

    public void Add() {
        list.Add(new vec3mass());
    }

    public void Add(Vector3 vect) {
        list[list.Count - 1].Add(vect);
    }

    public Vector3[] Get(int ID) {
        return list[ID].Get();
    }

    public int Get() {
        return list.Count;
    }

    public Vector3 Get(int ID, int ID2) {
        return list[ID].Get(ID2);
    }

    /// <summary>
    /// The point list of one group; Get() returns a new array copied from it.
    /// </summary>
    class vec3mass {
        public List<Vector3> vec3 = new List<Vector3>();

        public vec3mass() { }
        public void Add(Vector3 vec) {
            vec3.Add(vec);
        }
        public Vector3[] Get() {
            return vec3.ToArray();
        }
        public Vector3 Get(int ID) {
            return vec3[ID];
        }
    }
}

/// <summary>
/// Owns the level's collision mesh. Start builds it from fileAsset; Create, Add and Set let other
/// code build one step by step, and Generated builds it from the points authored under Model_Gen.
/// </summary>
public class GenerateMesh : MonoBehaviour {

    private Mesh meshWorld;
    private GeneratedMeshWorld world;
    private Model_Gen model;

    public TextAsset fileAsset = null;
    [HideInInspector] public LevelCollide lvlcoll = new LevelCollide();

    void Start() {
        model = GetComponent<Model_Gen>();
        meshWorld = new Mesh();
        world = new GeneratedMeshWorld();
        Load();
        for (int i = 0; i < lvlcoll.Get(); i++) {
            world.MeshAdd(lvlcoll.Get(i));
        }

        meshWorld = world.mesh;
        meshWorld.name = "World";

        // The mesh goes to an existing MeshCollider, or a new one is added; Create and Set repeat
        // this step.
        if (GetComponent<MeshCollider>()) {
            GetComponent<MeshCollider>().sharedMesh = meshWorld;
        }
        else {
            gameObject.AddComponent<MeshCollider>().sharedMesh = meshWorld;
        }
    }

    public void Create() {
        meshWorld = new Mesh();
        world = new GeneratedMeshWorld();
        meshWorld = world.mesh;
        meshWorld.name = "World";
        if (GetComponent<MeshCollider>()) {
            GetComponent<MeshCollider>().sharedMesh = meshWorld;
        }
        else {
            gameObject.AddComponent<MeshCollider>().sharedMesh = meshWorld;
        }
    }

    public void Set() {
        meshWorld = world.mesh;
        meshWorld.name = "World";
        if (GetComponent<MeshCollider>()) {
            GetComponent<MeshCollider>().sharedMesh = meshWorld;
        }
        else {
            gameObject.AddComponent<MeshCollider>().sharedMesh = meshWorld;
        }
    }

    /// <summary>
    /// Only passes points to world; Set then hands world.mesh to the collider.
    /// </summary>
    public void Add(Vector3[] vec3s, Vector3 pos) {
        world.MeshAdd(vec3s, pos);
    }

    [ContextMenu("Generate")]
    void Generated() {
        // Before Start has run, Create makes the mesh and the collider that the points go to.
        if (world == null) Create();
        model = GetComponent<Model_Gen>();
        // Uses GeneratePos, so points are in world coordinates, and child i of this object must
        // match entry i of Model_Gen's objects.
        for (int i = 0; i < transform.childCount; i++) {
            world.MeshAdd(model.GeneratePos(i));
        }
    }

    [ContextMenu("Clear")]
    public void Clear() {
        // Empties the current mesh's data; meshWorld is assigned only in Start, Create or Set, so
        // one of them must run first.
        meshWorld.Clear();
    }

    [ContextMenu("Load")]
    public void Load() {
        if (fileAsset != null) {
            string text = fileAsset.text;
            lvlcoll.LoadS(text);
        }
    }

    void Update() {

    }
}
