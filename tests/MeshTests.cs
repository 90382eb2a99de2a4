/*
 * Tests the game's mesh builders: atlas entries read from text, the GlobalCode counters,
 * GeneratedMeshWorld and GenerateMesh turning point lists into a collision mesh two units deep in
 * z, and mesh2D building quads. The expected vertices, indices and UVs double as worked examples
 * of each builder's layout.
 */
using UnityEngine;
using Xunit;

public class MeshTests : Game {
    [Fact]
    public void AddToList_makes_entries_from_Texture_blocks_and_an_unknown_name_gives_entry_0() {
        CommaCulture();
        Material material = new Material();
        GlobalCode.materials.Add(material);
        // Each block is Texture, a name, a UV rect, then four numbers. The stray line Other is
        // skipped. For A, the numbers 100, 50, 50, 25 give a textureScale of (4, 2) and an offset
        // of (2, 1).
        GlobalCode.AddToList(GlobalCode.Atlas, new TextAsset("Texture\r\nA\r\n0,0,0.5,0.25\r\n100,50,50,25\r\nOther\r\nTexture\r\nB\r\n0.5,0.5,0.5,0.5\r\n10,10,0,0\r\n"));
        Assert.Equal(2, GlobalCode.Atlas.Count);
        TextureAtlas a = GlobalCode.Atlas[0];
        Assert.Equal(("A", 0), (a.Name, a.materialID));
        Assert.Equal(new Rect(0, 0, 0.5f, 0.25f), a.Uvpos);
        Near(new Vector3(4, 2, 0), a.textureScale);
        Near(new Vector3(2, 1, 0), a.Offset);
        Vector3[] corners = a.mesh.vertices;
        // The quad spans -2 to 2 in x and -1 to 1 in y, the 4 by 2 of textureScale centred on the
        // origin.
        Near(new Vector3(-2, -1, 0), corners[0]);
        Near(new Vector3(2, 1, 0), corners[3]);
        Assert.Equal(new[] { Vector2.zero, new Vector2(0.5f, 0), new Vector2(0, 0.25f), new Vector2(0.5f, 0.25f) }, a.mesh.uv);
        Assert.Equal(1, GlobalCode.GetAtlas("B"));
        // An unknown name gives 0, the first entry.
        Assert.Equal(0, GlobalCode.GetAtlas("missing"));
        Assert.Same(material, GlobalCode.GetAtlasMat(1));
        Assert.Same(GlobalCode.Atlas[1].mesh, GlobalCode.GetAtlasMesh(1));

        TextureAtlas again = new TextureAtlas();
        again.Init("A", 0, a.Uvpos, a.textureScale, a.Offset);
        // Init with the same values rebuilds exactly the same corners.
        Assert.Equal(corners, again.mesh.vertices);

        GlobalCode.Coin(2);
        GlobalCode.Star(1);
        // Lives start from 3 (the value Reset restores), so Live(-1) leaves 2.
        GlobalCode.Live(-1);
        Assert.Equal((2, 1, 2), (GlobalCode.Coins, GlobalCode.Stars, GlobalCode.Lives));
        GlobalCode.Reset();
        Assert.Equal((0, 0, 3), (GlobalCode.Coins, GlobalCode.Stars, GlobalCode.Lives));
        GlobalCode.Clear();
        Assert.Empty(GlobalCode.Atlas);
        Assert.Empty(GlobalCode.materials);
    }

    [Fact]
    public void GeneratedMeshWorld_joins_point_lists_into_one_mesh_with_shifted_indices() {
        GeneratedMeshWorld world = new GeneratedMeshWorld();
        // Each point gives two vertices, at z -1 and z +1. So 3 + 2 points give 10 vertices, and
        // the second list's offset (0, 1, 0) moves (5, 5, 0) to v[6] = (5, 6, -1).
        world.MeshAdd(new Vector3[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 1, 0) });
        world.MeshAdd(new Vector3[] { new Vector3(5, 5, 0), new Vector3(6, 5, 0) }, new Vector3(0, 1, 0));
        Vector3[] v = world.mesh.vertices;
        Assert.Equal(10, v.Length);
        Assert.Equal((new Vector3(0, 0, -1), new Vector3(0, 0, 1)), (v[0], v[1]));
        Assert.Equal(new Vector3(5, 6, -1), v[6]);
        int[] tri = world.mesh.triangles;
        // 30 indices are five quads of six, one per point. The second list's indices start at
        // tri[18], shifted by the first list's 6 vertices.
        Assert.Equal(30, tri.Length);
        Assert.Equal(new[] { 0, 1, 2, 2, 1, 3 }, tri[0..6]);
        Assert.Equal(new[] { 6, 7, 8, 8, 7, 9 }, tri[18..24]);
        Assert.Equal(10, world.mesh.normals.Length);
        // Passing points to the constructor builds them at once: 3 points give 6 vertices.
        Assert.Equal(6, new GeneratedMeshWorld(new Vector3[] { Vector3.zero, Vector3.right, Vector3.up }).mesh.vertices.Length);
    }

    [Fact]
    public void GenerateMesh_commands_build_the_collider_mesh_from_Model_Gen_and_clear_it() {
        GameObject go = new GameObject("World");
        Model_Gen model = go.AddComponent<Model_Gen>();
        GenerateMesh generate = go.AddComponent<GenerateMesh>();
        model.fileAsset = new TextAsset("[MESH]\r\n(0.0, 0.0, 0.0)\r\n(4.0, 0.0, 0.0)\r\n[MESH]\r\n(0.0, 3.0, 0.0)\r\n(1.0, 3.0, 0.0)\r\n(2.0, 3.0, 0.0)\r\n[END]\r\n");
        Command(model, "Load");
        Command(generate, "Generate");
        // The two blocks hold 2 + 3 = 5 points, which give 10 vertices.
        Assert.Equal(10, go.GetComponent<MeshCollider>().sharedMesh.vertices.Length);
        Host.Frame();
        Command(generate, "Generate");
        Mesh mesh = go.GetComponent<MeshCollider>().sharedMesh;
        // Generating again after a frame still gives 10 vertices, not 20: the mesh is rebuilt, not
        // appended to.
        Assert.Equal(10, mesh.vertices.Length);
        // The second block lies at y = 3 and spans z -1 to 1, so the ray from y = 5 at z = 0 hits
        // it after 5 - 3 = 2.
        Assert.True(Physics.Raycast(new Vector3(1, 5, 0), Vector3.down, out RaycastHit hit));
        Assert.Equal(2, hit.distance, 3);
        Command(generate, "Clear");
        // Clear empties the mesh object already held by the collider.
        Assert.Empty(mesh.vertices);

        generate.fileAsset = model.fileAsset;
        Command(generate, "Load");
        // Get() gives the number of point lists, 2. Get(1, 2) gives the third point of the second
        // list.
        Assert.Equal(2, generate.lvlcoll.Get());
        Assert.Equal(new Vector3(2, 3, 0), generate.lvlcoll.Get(1, 2));
        generate.Create();
        generate.Add(generate.lvlcoll.Get(0), new Vector3(0, 1, 0));
        generate.Set();
        // The first list's second point (4, 0, 0) plus the offset (0, 1, 0) lands at index 2·1 + 1
        // = 3 with z +1.
        Assert.Equal(new Vector3(4, 1, 1), go.GetComponent<MeshCollider>().sharedMesh.vertices[3]);
    }

    [Fact]
    public void Mesh2D_scales_and_offsets_quads_and_appends_more_to_the_same_mesh() {
        mesh2D quads = new mesh2D(new Vector3(1, 2, 3), new Vector2(2, 3));
        // Position (1, 2, 3) with size (2, 3) gives x from -1 to 1 and y from 2 down to -1, all at
        // z 3.
        Assert.Equal(new[] { new Vector3(-1, 2, 3), new Vector3(1, 2, 3), new Vector3(-1, -1, 3), new Vector3(1, -1, 3) }, quads.mesh.vertices);
        quads.mesh2DAdd(new Vector3(10, 1, 0), Vector2.one);
        Assert.Equal(new[] { new Vector3(10, -1, 0), new Vector3(11, -1, 0), new Vector3(10, -2, 0), new Vector3(11, -2, 0) }, quads.mesh.vertices[4..]);
        // The second quad reuses the first one's index pattern, shifted by its four vertices.
        Assert.Equal(new[] { 0, 1, 2, 2, 1, 3, 4, 5, 6, 6, 5, 7 }, quads.mesh.triangles);
        Assert.Equal(8, quads.mesh.uv.Length);
        Assert.Equal(8, quads.mesh.normals.Length);

        mesh2D scaled = new mesh2D(new Vector2(2, 2));
        Assert.Equal(new Vector3(2, -2, 0), scaled.mesh.vertices[3]);
        mesh2D empty = new mesh2D();
        empty.mesh2DAdd(new Vector2(1, 1));
        Assert.Equal(6, empty.mesh.triangles.Length);
    }
}
