/*
 * Tests the menu scene. Opening it resets the counters; a number key picks the matching Level
 * files, and Escape or the second button quits.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Game {
    /// <summary>
    /// One frame after opening scene 0 lets the menu reset the globals and draw.
    /// </summary>
    static void OpenMenu() {
        Host.Reset();
        Host.Open(Host.sceneNames[0]);
        Host.Frame();
    }

    [Fact]
    public void Menu_resets_draws_two_buttons_and_opens_a_level_by_key_or_quits() {
        GlobalCode.Lives = 9;
        GlobalCode.Coins = 5;
        OpenMenu();
        Assert.Equal(3, GlobalCode.Lives);
        Assert.Equal(0, GlobalCode.Coins);
        Assert.Equal(2, Host.guiCalls.FindAll(c => c.kind == "DrawTexture").Count);

        Host.keys.Add(KeyCode.Alpha1);
        Host.Frame();
        Assert.Equal("Loader", Host.level);
        Assert.Equal("Level1_Files", GlobalCode.levelLoad);

        OpenMenu();
        // Key 4 gives Level4_Files, as key 1 gave Level1_Files.
        Host.keys.Add(KeyCode.Alpha4);
        Host.Frame();
        Assert.Equal("Loader", Host.level);
        Assert.Equal("Level4_Files", GlobalCode.levelLoad);

        OpenMenu();
        Host.keys.Add(KeyCode.Escape);
        Host.Frame();
        Assert.True(Host.quit);
    }

    [Fact]
    public void Menu_first_button_touched_opens_level_one_and_second_quits() {
        OpenMenu();
        // The point (400, 225) falls in the first button and (400, 295) in the second.
        Touch(400, 225);
        Host.Frame();
        Assert.Equal("Loader", Host.level);
        Assert.Equal("Level1_Files", GlobalCode.levelLoad);
        Assert.False(Host.quit);

        OpenMenu();
        Touch(400, 295);
        Host.Frame();
        Assert.True(Host.quit);
    }
}
