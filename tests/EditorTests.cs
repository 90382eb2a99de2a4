/*
 * Tests the editor tools against the stub engine: Model_Gen loading and saving point lists,
 * Object_get reading and writing a level's objects with their per-kind logic, and Reversed
 * rewriting a text file. Each test builds the behaviour with AddComponent, feeds file text through
 * a TextAsset and runs the behaviour's commands, by name through Command or by calling Load and
 * Save directly. It then checks the children, positions and fields that result. The save tests
 * read the written file back through a fresh TextAsset, so a save followed by a load must give
 * back the same data.
 */
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EditorTests : Game {
    [Fact]
    public void Model_Gen_loads_point_lists_as_children_and_saves_what_it_loads_back() {
        Model_Gen gen = new GameObject("Model").AddComponent<Model_Gen>();
        gen.transform.position = new Vector3(5, 0, 0);
        // The gizmo methods are non-public, so reflection calls them, before anything is loaded;
        // the test fails if either throws while the object has no children.
        foreach (string gizmos in new[] { "OnDrawGizmos", "OnDrawGizmosSelected" }) typeof(Model_Gen).GetMethod(gizmos, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(gen, null);
        CommaCulture();
        // Two [MESH] blocks with a blank line between them, closed by [END]: the first holds two
        // points and the second holds one. The decimals use dots although the test runs under
        // CommaCulture.
        gen.fileAsset = new TextAsset("[MESH]\n(0.0, 1.0, 0.0)\n(2.25, 1.5, 0.0)\n\n[MESH]\n(4.0, 3.0, 0.0)\n[END]\n");
        Command(gen, "Load");
        // Each block becomes one child, named Mesh_ followed by its index.
        Assert.Equal(new[] { "Mesh_0", "Mesh_1" }, new[] { gen.transform.GetChild(0).name, gen.transform.GetChild(1).name });
        // Points come back in world space: the local (2.25, 1.5, 0) plus the object's position (5,
        // 0, 0) gives (7.25, 1.5, 0).
        Assert.Equal(new[] { new Vector3(5, 1, 0), new Vector3(7.25f, 1.5f, 0) }, gen.GeneratePos(0));
        Assert.Equal(new[] { new Vector3(9, 3, 0) }, gen.GeneratePos(1));

        string data = TempData();
        // Save writes level.txt into the folder TempData returned.
        Command(gen, "Save");
        gen.fileAsset = new TextAsset(File.ReadAllText(Path.Combine(data, "level.txt")));
        Command(gen, "Load");
        // Four children, not two: the second Load adds its two meshes to the two already there,
        // and GeneratePos still reads the first two.
        Assert.Equal(4, gen.transform.childCount);
        // The same world points after reloading mean Save wrote local values; world values would
        // have been shifted by 5 a second time, giving (10, 1, 0).
        Assert.Equal(new[] { new Vector3(5, 1, 0), new Vector3(7.25f, 1.5f, 0) }, gen.GeneratePos(0));
        Assert.Equal(new[] { new Vector3(9, 3, 0) }, gen.GeneratePos(1));
    }

    [Fact]
    public void Object_get_saves_a_level_that_loads_back_with_the_same_objects_and_logic() {
        Stage();
        CommaCulture();
        GlobalCode.objects.Add(new GameObject("Graph").transform);
        Object_get first = new GameObject("Objects").AddComponent<Object_get>();
        // The format is a name line and a position line per object, then LOGIC, then one block per
        // object ending in NEXT, then END. Block "0, True, 2.5, 1" gives the Button multi-press, a
        // 2.5 re-press time and target object 1. Block "1, True, False, 0.5, 1.5" and two points
        // gives the platform's act, cicle, idvec, spd and path.
        first.fileAsset = new TextAsset("Button\r\n(5.0, 1.0, 0.0)\r\nPlatformDynamic\r\n(8.0, 2.0, 0.0)\r\nGraph\r\n(1.0, 2.0, 0.0)\r\nLOGIC\r\n0\r\nTrue\r\n2.5\r\n1\r\nNEXT\r\n"
            + "1\r\nTrue\r\nFalse\r\n0.5\r\n1.5\r\n(8.0, 2.0, 0.0)\r\n(12.0, 2.0, 0.0)\r\nNEXT\r\nEND\r\n");
        first.Load();
        string data = TempData();
        // Save writes Obj.txt into the TempData folder, which the second object then reads.
        first.Save();

        Object_get second = new GameObject("Objects2").AddComponent<Object_get>();
        second.fileAsset = new TextAsset(File.ReadAllText(Path.Combine(data, "Obj.txt")));
        second.Load();
        // Button, PlatformDynamic and Graph give three children.
        Assert.Equal(3, second.transform.childCount);
        Transform button = second.transform.GetChild(0), platform = second.transform.GetChild(1);
        Assert.Equal(("Button", new Vector3(5, 1, 0)), (button.name, button.position));
        Assert.Equal(("PlatformDynamic", new Vector3(8, 2, 0)), (platform.name, platform.position));
        ButtonPress press = button.GetComponent<ButtonPress>();
        Assert.True(press.myltyPress);
        Assert.Equal(2.5f, press.rePresstime);
        // The target index 1 resolves to the platform loaded by this second Object_get, not to the
        // first one's.
        Assert.Same(platform, press.Targets[0]);
        Platform moving = platform.GetComponent<Platform>();
        Assert.Equal((true, false, 0.5f, 1.5f), (moving.act, moving.cicle, moving.idvec, moving.spd));
        Assert.Equal(new[] { new Vector3(8, 2, 0), new Vector3(12, 2, 0) }, moving.vectors3);
    }

    [Fact]
    public void Object_get_reads_the_logic_of_each_kind_and_in_EditorMode_disables_scripts_and_hides_the_player() {
        Stage();
        GlobalCode.EditorMode = true;
        Object_get objects = new GameObject("Objects").AddComponent<Object_get>();
        // Eight objects, indices 0 to 7, with Coin given twice at two positions. The logic blocks
        // read as follows: Helix 1 gets power 45. Parents 2 gets angle 30, speed 2, and objects 6
        // and 7 with rotated flags True and False. Vagon 3 gets activ True, pos 1, maxSpeed 20,
        // mode 0, then the Xposs 15 and 40. Cell 4 gets 16. Nextlevel 5 gets level 4 and a
        // collider size. The last empty string leaves a trailing line break.
        objects.fileAsset = new TextAsset(string.Join("\r\n", "PLayer", "(1.0, 2.0, 0.0)", "Helix", "(3.0, 1.0, 0.0)", "Parents", "(6.0, 9.0, 0.0)",
            "Vagon", "(12.0, 4.0, 0.0)", "Cell", "(20.0, 10.0, 0.0)", "Nextlevel", "(30.0, 5.0, 0.0)", "Coin", "(4.0, 4.0, 0.0)", "(5.0, 4.0, 0.0)",
            "LOGIC", "1", "45", "NEXT", "2", "30", "2", "6", "True", "7", "False", "NEXT", "3", "True", "1", "20", "0", "15", "40", "NEXT",
            "4", "16", "NEXT", "5", "4", "(2.0, 8.0, 2.0)", "NEXT", "END", ""));
        objects.Load();
        Transform t = objects.transform;
        Assert.Equal(8, t.childCount);
        // In EditorMode the PLayer object is loaded but left inactive.
        Assert.False(t.GetChild(0).gameObject.active);
        Helix helix = t.GetChild(1).GetComponent<Helix>();
        Assert.Equal((45f, false), (helix.Power, helix.enabled));
        transfported carrier = t.GetChild(2).GetComponent<transfported>();
        Assert.Equal((30f, 2f, false), (carrier.angle, carrier.speed, carrier.enabled));
        Assert.Equal(new[] { t.GetChild(6), t.GetChild(7) }, carrier.objects);
        Assert.Equal(new[] { true, false }, carrier.rotated);
        Vagon vagon = t.GetChild(3).GetComponent<Vagon>();
        // Mode 0 reads as Vagon.Setting.Once.
        Assert.Equal((true, 1, 20f, Vagon.Setting.Once, false), (vagon.activ, vagon.pos, vagon.maxSpeed, vagon.mode, vagon.enabled));
        Assert.Equal(new[] { 15f, 40f }, vagon.Xposs);
        Cell_create cell = t.GetChild(4).GetComponent<Cell_create>();
        // The Cell value 16 selects the object named Star.
        Assert.Equal(("Star", false), (cell.ObjectT.name, cell.enabled));
        Assert.Equal(4, t.GetChild(5).GetComponent<NextLVL>().LVL);
        Assert.Equal(new Vector3(2, 8, 2), t.GetChild(5).GetComponent<BoxCollider>().size);

        // Clear is run with the component disabled, and the children are still removed.
        objects.enabled = false;
        Command(objects, "Clear");
        // The children disappear only after a frame, because Destroy queues objects until the end
        // of the frame.
        Host.Frame();
        Assert.Equal(0, t.childCount);
    }

    [Fact]
    public void Reverse_reverses_the_lines_of_Test_txt_and_twice_gives_the_file_back() {
        // Reverse works on Test.txt in the TempData folder, where the test writes the three lines
        // first.
        string file = Path.Combine(TempData(), "Test.txt");
        File.WriteAllLines(file, new[] { "a", "b", "c" });
        Reversed reversed = new GameObject("Reversed").AddComponent<Reversed>();
        Command(reversed, "Reverse");
        Assert.Equal(new[] { "c", "b", "a" }, File.ReadAllLines(file));
        Command(reversed, "Reverse");
        Assert.Equal(new[] { "a", "b", "c" }, File.ReadAllLines(file));
    }
}
