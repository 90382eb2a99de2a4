/*
 * Drives the player on the shipped level through keys and touches and checks the effects of its
 * collisions: pickups, hazards, cells, doors, water, the level exit, and the camera, HUD and Game
 * Over screens. Play reloads the level for each test and stores the player object and component in
 * the fields. Hold presses a key for a set number of frames. The HUD tests identify drawn sprites
 * by matching GUI calls against the atlas UV rectangles.
 */
using UnityEngine;
using TouchSystem;
using Xunit;

public class PlayerTests : Game {
    GameObject go;
    Player player;

    /// <summary>The shipped level with its player standing at the spawn.</summary>
    void Play() {
        go = OpenLevel();
        player = go.GetComponent<Player>();
        Frames(10);
    }

    /// <summary>
    /// The key is released after the frames run, so later steps see no input.
    /// </summary>
    void Hold(KeyCode key, int frames) {
        Host.keys.Add(key);
        Frames(frames);
        Host.keys.Remove(key);
    }

    [Fact]
    public void Pickups_count_once_and_a_second_key_stays_while_one_is_held() {
        Play();
        Vector3 p = go.transform.position;
        Transform[] items = { Place<Transform>("Coin", p), Place<Transform>("Star", p), Place<Transform>("Live", p), Place<Transform>("Key", p) };
        Host.Frame();
        // Lives goes from 3 to 4 with the Live pickup, and each item destroys itself when
        // collected.
        Assert.Equal((1, 1, 4, true), (GlobalCode.Coins, GlobalCode.Stars, GlobalCode.Lives, player.Key));
        Assert.All(items, item => Assert.True(item == null));
        Transform second = Place<Transform>("Key", p);
        Frames(2);
        // While player.Key is already true, a second key is not picked up.
        Assert.True(second != null);
        Assert.Equal(1, GlobalCode.Coins);
    }

    [Fact]
    public void Helix_throws_the_player_up_and_a_Trigger_object_is_activated() {
        Play();
        Vector3 p = go.transform.position;
        Platform platform = Place<Platform>("PlatformDynamic", p + new Vector3(0, 20, 0));
        Place<ButtonPress>("Button", p).Targets.Add(platform.transform);
        // The helix's Set(70) value reaches the player as an upward speed over 60, and the trigger
        // collision activates the button's target platform in the same frame.
        Place<Helix>("Helix", p).Set(70);
        Host.Frame();
        Assert.True(platform.act);
        Assert.True(player.Velocity[1] > 60);
        Frames(5);
        Assert.True(go.transform.position.y > p.y + 4);
    }

    [Fact]
    public void Damage_costs_one_life_within_the_blink_TNT_always_and_none_left_ends_the_player() {
        Play();
        Vector3 p = go.transform.position;
        Transform spikes = Place<Transform>("Spikes", p);
        Frames(10);
        // Spikes cost one life, from 3 to 2, and the blink that follows keeps them from costing
        // more over the next frames.
        Assert.Equal(2, GlobalCode.Lives);
        Transform tnt = Place<Transform>("TNT", p + new Vector3(3, 0, 0));
        Hold(KeyCode.RightArrow, 10);
        Assert.True(tnt == null);
        // TNT is destroyed on contact and costs a life even during the blink.
        Assert.Equal(1, GlobalCode.Lives);
        spikes.position = go.transform.position;
        Frames(2);
        // With no life left, contact with the spikes destroys the player object.
        Assert.True(go == null);
    }

    [Fact]
    public void Cell_is_damaged_when_landed_on_but_not_when_hit_from_below() {
        Play();
        Vector3 p = go.transform.position;
        Cell_create above = Place<Cell_create>("Cell", p + new Vector3(0, 5, 0));
        Hold(KeyCode.Space, 1);
        Frames(5);
        // Hitting the cell from below leaves Hit at its initial 2 and pushes the player back down
        // under it.
        Assert.Equal(2, above.Hit);
        Assert.True(go.transform.position.y < above.transform.position.y - 2);
        Frames(40);
        Cell_create below = Place<Cell_create>("Cell", p + new Vector3(0, -2.5f, 0));
        Frames(2);
        // Landing on the cell lowers Hit to 1 and keeps the player above its spawn height.
        Assert.Equal(1, below.Hit);
        Assert.True(go.transform.position.y > p.y);
    }

    [Fact]
    public void Lock_door_blocks_without_a_key_and_opens_with_one() {
        Play();
        Vector3 p = go.transform.position;
        Transform door = Place<Transform>("Lock_door1", p + new Vector3(4, 1.5f, 0));
        Hold(KeyCode.RightArrow, 20);
        Assert.True(door != null);
        // Without a key the door is solid, and the player stops more than 1.9 units short of its
        // center.
        Assert.True(go.transform.position.x < door.position.x - 1.9f);
        player.Key = true;
        Hold(KeyCode.RightArrow, 2);
        Assert.True(door == null);
        // Opening the door uses up the key.
        Assert.False(player.Key);
    }

    [Fact]
    public void Water_makes_the_player_swim_and_Nextlevel_opens_the_next_scene() {
        Play();
        Vector3 p = go.transform.position;
        Place<Transform>("Water", p);
        Host.Frame();
        Hold(KeyCode.Space, 1);
        // In water a jump gives an upward speed between 1 and 20, far below the over-50 jump on
        // land.
        Assert.InRange(player.Velocity[1], 1, 20);
        Place<NextLVL>("Nextlevel", go.transform.position);
        Host.Frame();
        Assert.Equal("TBC", Host.level);
    }

    [Fact]
    public void Touch_buttons_move_and_jump_the_player_and_the_menu_button_acts_on_release() {
        Play();
        // Left, right and jump buttons along the bottom, and the menu button in the top right, on
        // an 800×480 layout.
        foreach (Rect r in new[] { new Rect(10, 390, 80, 80), new Rect(100, 390, 80, 80), new Rect(710, 390, 80, 80), new Rect(730, 10, 64, 64) }) {
            Assert.Contains(Host.guiCalls, c => c.kind == "DrawTextureWithTexCoords" && c.position.Equals(r));
        }
        float x = go.transform.position.x;
        Touch(140, 430);
        Frames(20);
        Assert.True(go.transform.position.x > x + 5);
        Touch(50, 430);
        Frames(30);
        Assert.True(go.transform.position.x < x + 5);
        Touch(750, 430);
        Frames(5);
        Assert.True(go.transform.position.y > 9);
        // The menu button reacts only when the touch ends. Clearing the touches is what loads
        // Menu.
        Touch(760, 40);
        Frames(3);
        Assert.Equal("Level", Host.level);
        Host.touches.Clear();
        Host.Frame();
        Assert.Equal("Menu", Host.level);

        Play();
        Host.keys.Add(KeyCode.Escape);
        Host.Frame();
        Assert.Equal("Menu", Host.level);
    }

    [Fact]
    public void Touch_sys_goes_through_Press_Check_Relase_and_None_and_measures_the_touch() {
        touch_sys touch = new touch_sys(1);
        touch.Update();
        Assert.Equal(TouchCheck.None, touch.Get_activ(0));
        // Rect 0 spans x 100–300 and y 100–200 in GUI coordinates, centered at (200, 150).
        touch.Set_rect(0, 100, 100, 200, 100);
        touch.Reset();
        // The touch at screen y Screen.height-125 is GUI y 125. Relative to the center that gives
        // (250-200)/100 = 0.5 and (125-150)/50 = -0.5.
        Host.touches.Add(new Touch { fingerId = 3, position = new Vector2(250, Screen.height - 125), deltaPosition = new Vector2(40, 10) });
        touch.Update();
        Assert.Equal(TouchCheck.Press, touch.Get_activ(0));
        touch.Update();
        Assert.Equal(TouchCheck.Check, touch.Get_activ(0));
        Assert.Equal(new Vector2(0.5f, -0.5f), touch.Get_vector(0));
        Assert.Equal(new Vector2(0.5f, -0.5f), touch.Get_zetta(0));
        Assert.Equal(new Vector2(40, 10), touch.Get_delta(0));
        // The delta (40, 10) divided by the rect size (200, 100) gives (0.2, 0.1).
        Assert.Equal(new Vector2(0.2f, 0.1f), touch.Get_alpha(0));
        Host.touches[0] = new Touch { fingerId = 3, position = new Vector2(50, 50) };
        touch.Update();
        // A touch that moves outside the rect reports Relase and a zero vector. The next update
        // goes to None.
        Assert.Equal(TouchCheck.Relase, touch.Get_activ(0));
        Assert.Equal(Vector2.zero, touch.Get_vector(0));
        touch.Update();
        Assert.Equal(TouchCheck.None, touch.Get_activ(0));
    }

    /// <summary>What the HUD draws with the atlas entry of that name.</summary>
    static int Drawn(string sprite) {
        Rect uv = GlobalCode.Atlas[GlobalCode.GetAtlas(sprite)].Uvpos;
        return Host.guiCalls.FindAll(c => c.kind == "DrawTextureWithTexCoords" && c.texCoords.Equals(uv)).Count;
    }

    /// <summary>
    /// Concatenates, in call order, the digits drawn at GUI y 10 by matching each call's UVs
    /// against the atlas entries "0" to "9".
    /// </summary>
    string Score() {
        string score = string.Empty;
        foreach (GUI.Call c in Host.guiCalls) {
            for (int d = 0; d < 10; d++) {
                if (c.position.y == 10 && c.texCoords.Equals(GlobalCode.Atlas[GlobalCode.GetAtlas(d.ToString())].Uvpos)) score += d;
            }
        }
        return score;
    }

    [Fact]
    public void Camera_follows_the_player_inside_the_level_and_the_HUD_shows_score_lives_and_key() {
        Play();
        Transform camera = GameObject.Find("Main Camera").transform;
        Near(new Vector3(51.2f, 30.7f, -5), camera.position);
        Hold(KeyCode.Space, 1);
        go.transform.position = new Vector3(1030, 20, 0);
        Frames(30);
        // Far right, the camera stops at 1064.96 - 51.2, the level width minus its half-view. At x
        // 500 it follows the player exactly.
        Near(new Vector3(1064.96f - 51.2f, 30.7f, -5), camera.position);
        Hold(KeyCode.Space, 1);
        go.transform.position = new Vector3(500, 20, 0);
        Host.Frame();
        Assert.Equal(500, camera.position.x, 3);

        GlobalCode.Coin(2);
        GlobalCode.Star(1);
        Host.Frame();
        Assert.Equal("5", Score());
        Frames(60);
        // After Coin(2) and Star(1), the shown score reads 5 first and 45 after 60 frames, so it
        // climbs toward the total over frames.
        Assert.Equal("45", Score());
        Assert.Equal(2, Drawn("sprite13_heart"));
        Assert.Equal(0, Drawn("Key"));
        player.Key = true;
        GlobalCode.Live(2);
        Host.Frame();
        Assert.Equal(4, Drawn("sprite13_heart"));
        Assert.Equal(1, Drawn("Key"));
    }

    [Fact]
    public void Game_Over_once_the_player_is_gone_offers_Replay_and_Main_Menu() {
        Play();
        GlobalCode.Lives = 1;
        Place<Transform>("Spikes", go.transform.position);
        Frames(2);
        Assert.NotNull(Drawn("Box", "Game Over"));
        Host.click = Drawn("Button", "Replay").position.center;
        Host.Frame();
        // Replay reloads Level and restores 3 lives. The player appears on the following frame,
        // with the Game Over box gone.
        Assert.Equal(("Level", 3), (Host.level, GlobalCode.Lives));
        Host.Frame();
        Assert.NotNull(GameObject.Find("PLayer"));
        Assert.Null(Drawn("Box", "Game Over"));

        GlobalCode.Lives = 1;
        Place<Transform>("Spikes", GameObject.Find("PLayer").transform.position);
        Frames(2);
        Host.click = Drawn("Button", "Main Menu").position.center;
        Host.Frame();
        Assert.Equal("Menu", Host.level);
    }
}
