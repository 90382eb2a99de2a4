/*
 * Tests scene 1's two loaders and the Level scene. LoaderRes loads level data from resources over
 * several frames. Loader reads the same data from a bundle folder. The tests check the GlobalCode
 * lists both loaders fill, the GUI they draw, and the scene change on PLAY or Escape.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LoaderTests : Game {
    [Fact]
    public void LoaderRes_loads_one_stage_a_frame_and_PLAY_opens_Level() {
        CommaCulture();
        GlobalCode.levelLoad = "Level1_Files";
        Host.Open(Host.sceneNames[1]);
        // After four frames both level files are set but the objects list is still empty. The
        // fifth frame fills it with 21 objects, so objects arrive a frame after the files.
        Frames(4);
        Assert.Equal("Level1_Objects_Map", GlobalCode.objectsFile.name);
        Assert.Equal("Level1_Collide", GlobalCode.LevelCollide.name);
        Assert.Empty(GlobalCode.objects);
        Host.Frame();
        Assert.Equal(21, GlobalCode.objects.Count);

        LoadData();
        Assert.Equal(12, GlobalCode.sounds.Count);
        Assert.Equal(4, GlobalCode.materials.Count);
        // 55 atlas entries in four groups. objectShift equals the first two groups together, 16 +
        // 24 = 40.
        Assert.Equal(16 + 24 + 13 + 2, GlobalCode.Atlas.Count);
        Assert.Equal(16 + 24, GlobalCode.objectShift);
        // Entry "0" has the UV rect (0, 0, 0.03125, 0.046875).
        Assert.Equal(new Rect(0, 0, 0.03125f, 0.046875f), GlobalCode.Atlas[GlobalCode.GetAtlas("0")].Uvpos);
        // The first GUI call drawn is 790 wide.
        Assert.Equal(790, Host.guiCalls[0].position.width);
        // Clicking the centre of the drawn PLAY button, then running one frame, switches to Level.
        Host.click = Drawn("Button", "PLAY").position.center;
        Host.Frame();
        Assert.Equal("Level", Host.level);
    }

    [Fact]
    public void LoaderRes_shows_the_error_of_a_level_without_data_and_Escape_opens_Menu() {
        // Level2_Files has no map data, so an error box is drawn in place of the PLAY button.
        LoadData("Level2_Files");
        Assert.NotNull(Drawn("Box", "Error Load MapFile"));
        Assert.Null(Drawn("Button", "PLAY"));
        Host.keys.Add(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("Menu", Host.level);
    }

    [Fact]
    public void Level_builds_its_panels_collision_mesh_and_width_and_places_the_objects() {
        GameObject player = OpenLevel();
        Transform level = GameObject.Find("Level").transform;
        Assert.Equal(26, level.childCount);
        Assert.NotNull(level.FindChild("Level_12"));
        // The back panel's first frame is offset by objectShift, plus 13 + 1 = 14.
        Assert.Equal(GlobalCode.objectShift + 13 + 1, level.FindChild("Level_Back_3").GetComponent<Sprite_mesh>().animFrame[0]);
        Assert.Equal(16, level.GetComponent<MeshCollider>().sharedMesh.vertices.Length);
        Assert.Equal(1064.96f, level.GetComponent<Level>().Width);
        // A label reading 60 is drawn.
        Assert.NotNull(Drawn("Label", "60"));
        Assert.NotNull(player);
        Assert.Equal(14, GameObject.Find("Objects").transform.childCount);
    }
}

public class BundleLoaderTests : Game {
    /// <summary>The loader of scene 1's bundle kind, after a bundle folder with the shipped Level1 data.</summary>
    static void OpenLoader(string level) {
        Application.dataPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "game", "Assets");
        string bundle = Path.GetFullPath(GlobalCode.AssetbundleBaseURLnotFile + "asset.unity3d");
        // The bundle is a folder named asset.unity3d. It holds a copy of Assets_Packed plus
        // Level1_Files.txt at its root. No Level2_Files.txt is put there, which the Level2 test
        // relies on.
        Directory.CreateDirectory(Path.Combine(bundle, "Assets_Packed"));
        foreach (string file in Directory.GetFiles(Path.Combine(DataPath, "Resources", "Assets_Packed")))
            File.Copy(file, Path.Combine(bundle, "Assets_Packed", Path.GetFileName(file)));
        File.Copy(Path.Combine(bundle, "Assets_Packed", "Level1_Files.txt"), Path.Combine(bundle, "Level1_Files.txt"));
        GlobalCode.levelLoad = level;
        new GameObject("Loader").AddComponent<Loader>();
        Frames(40);
    }

    [Fact]
    public void Loader_reads_the_level_and_prefabs_from_the_bundle_folder_and_PLAY_opens_Level() {
        CommaCulture();
        OpenLoader("Level1_Files");
        Assert.Equal("Level1_Objects_Map", GlobalCode.objectsFile.name);
        Assert.Equal("Level1_Collide", GlobalCode.LevelCollide.name);
        // Here 39 entries and an objectShift of 24: the 16 entries of the resources path's first
        // group are absent.
        Assert.Equal(24 + 13 + 2, GlobalCode.Atlas.Count);
        Assert.Equal(24, GlobalCode.objectShift);
        Assert.Equal(new Rect(0.125f, 0, 0.0244141f, 0.0244141f), GlobalCode.Atlas[GlobalCode.GetAtlas("Coin")].Uvpos);
        Assert.Equal(21, GlobalCode.objects.Count);
        Host.click = Drawn("Button", "PLAY").position.center;
        Host.Frame();
        Assert.Equal("Level", Host.level);
        // One more frame after the scene change is needed before Objects has its 14 children and
        // PLayer exists.
        Host.Frame();
        Assert.Equal(14, GameObject.Find("Objects").transform.childCount);
        Assert.NotNull(GameObject.Find("PLayer"));
    }

    [Fact]
    public void Loader_shows_the_error_of_a_bundle_without_the_level_note() {
        OpenLoader("Level2_Files");
        Assert.NotNull(Drawn("Box", "Error Load MapFile"));
        Assert.Null(Drawn("Button", "PLAY"));
    }

    [Fact]
    public void Loader_shows_the_download_error_of_a_missing_bundle() {
        // No bundle folder is created here, so the loader shows a "Couldn't open file" box, draws
        // no PLAY button and fills no atlas.
        Application.dataPath = Path.Combine(Directory.CreateTempSubdirectory().FullName, "game", "Assets");
        GlobalCode.levelLoad = "Level1_Files";
        new GameObject("Loader").AddComponent<Loader>();
        Frames(40);
        Assert.Contains(Host.guiCalls, c => c.kind == "Box" && c.text.StartsWith("Couldn't open file"));
        Assert.Null(Drawn("Button", "PLAY"));
        Assert.Empty(GlobalCode.Atlas);
    }
}
