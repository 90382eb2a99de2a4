/*
 * Checks the screens outside play: the TBC screen stretches its 800-wide texture to any resolution
 * and quits the application on a touch or on Escape, and NextLVL picks which scene to open from
 * its LVL value.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : Game {
    [Fact]
    public void TBC_draws_its_texture_scaled_from_800x480_and_quits_on_Escape_or_a_touch() {
        Screen.width = 1600;
        Screen.height = 720;
        Host.Open(Host.sceneNames[3]);
        Host.Frame();
        // The texture fills the whole 1600×720 screen, scaled from its 800×480 layout.
        Assert.Equal(new Rect(0, 0, 1600, 720), Host.guiCalls[0].position);
        Assert.Equal(800, Host.guiCalls[0].image.width);
        Assert.False(Host.quit);
        Touch(10, 10);
        Host.Frame();
        Assert.True(Host.quit);

        Host.Reset();
        Host.Open("TBC");
        Host.keys.Add(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.quit);
    }

    [Fact]
    public void NextLVL_with_LVL_0_opens_scene_3_and_another_LVL_opens_its_Loader() {
        Stage();
        NextLVL next = Place<NextLVL>("Nextlevel", Vector3.zero);
        next.SendMessage("NextLevel");
        Host.Frame();
        Assert.Equal("TBC", Host.level);

        next = Place<NextLVL>("Nextlevel", Vector3.zero);
        next.LVL = 4;
        next.SendMessage("NextLevel");
        Host.Frame();
        // A nonzero LVL loads the Loader scene with levelLoad set to "Level" + LVL + "_Files".
        Assert.Equal(("Loader", "Level4_Files"), (Host.level, GlobalCode.levelLoad));
    }
}
