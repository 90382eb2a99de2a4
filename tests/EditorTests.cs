using System.IO;
using UnityEngine;
using Xunit;

public class EditorTests : Game {
    [Fact]
    public void Model_Gen_loads_point_lists_as_children_and_saves_what_it_loads_back() {
        Model_Gen gen = new GameObject("Model").AddComponent<Model_Gen>();
        gen.transform.position = new Vector3(5, 0, 0);
        gen.fileAsset = new TextAsset("[MESH]\r\n(0.0, 1.0, 0.0)\r\n(2.0, 1.5, 0.0)\r\n[MESH]\r\n(4.0, 3.0, 0.0)\r\n[END]\r\n");
        Command(gen, "Load");
        Assert.Equal(new[] { "Mesh_0", "Mesh_1" }, new[] { gen.transform.GetChild(0).name, gen.transform.GetChild(1).name });
        Assert.Equal(new[] { new Vector3(5, 1, 0), new Vector3(7, 1.5f, 0) }, gen.GeneratePos(0));
        Assert.Equal(new[] { new Vector3(9, 3, 0) }, gen.GeneratePos(1));

        string data = TempData();
        Command(gen, "Save");
        gen.fileAsset = new TextAsset(File.ReadAllText(Path.Combine(data, "level.txt")));
        Command(gen, "Load");
        Assert.Equal(4, gen.transform.childCount);
        Assert.Equal(new[] { new Vector3(5, 1, 0), new Vector3(7, 1.5f, 0) }, gen.GeneratePos(0));
        Assert.Equal(new[] { new Vector3(9, 3, 0) }, gen.GeneratePos(1));
    }

    [Fact]
    public void Object_get_saves_a_level_that_loads_back_with_the_same_objects_and_logic() {
        LoadData();
        Host.Reset();
        Object_get first = new GameObject("Objects").AddComponent<Object_get>();
        first.fileAsset = new TextAsset("Button\r\n(5.0, 1.0, 0.0)\r\nPlatformDynamic\r\n(8.0, 2.0, 0.0)\r\nLOGIC\r\n0\r\nTrue\r\n2.5\r\n1\r\nNEXT\r\n"
            + "1\r\nTrue\r\nFalse\r\n0.5\r\n1.5\r\n(8.0, 2.0, 0.0)\r\n(12.0, 2.0, 0.0)\r\nNEXT\r\nEND\r\n");
        first.Load();
        string data = TempData();
        first.Save();

        Object_get second = new GameObject("Objects2").AddComponent<Object_get>();
        second.fileAsset = new TextAsset(File.ReadAllText(Path.Combine(data, "Obj.txt")));
        second.Load();
        Transform button = second.transform.GetChild(0), platform = second.transform.GetChild(1);
        Assert.Equal(("Button", new Vector3(5, 1, 0)), (button.name, button.position));
        Assert.Equal(("PlatformDynamic", new Vector3(8, 2, 0)), (platform.name, platform.position));
        ButtonPress press = button.GetComponent<ButtonPress>();
        Assert.True(press.myltyPress);
        Assert.Equal(2.5f, press.rePresstime);
        Assert.Same(platform, press.Targets[0]);
        Platform moving = platform.GetComponent<Platform>();
        Assert.Equal((true, false, 0.5f, 1.5f), (moving.act, moving.cicle, moving.idvec, moving.spd));
        Assert.Equal(new[] { new Vector3(8, 2, 0), new Vector3(12, 2, 0) }, moving.vectors3);
    }
}
