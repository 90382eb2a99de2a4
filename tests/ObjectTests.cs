/*
 * Exercises the level objects one at a time on a staged scene: each test places a prefab, sets its
 * public fields, then drives it with direct calls, SendMessage and stepped frames. Assertions read
 * back the object's fields, its transform and renderer, and whether Unity has destroyed it. The
 * tests share no state and each begins with Stage or OpenLevel. The frame counts are chosen so
 * that each assertion falls just after the half-second or other timer it is checking.
 */
using UnityEngine;
using Xunit;

public class ObjectTests : Game {
    [Fact]
    public void ButtonPress_activates_all_its_targets_once_or_again_after_its_re_press_time() {
        Stage();
        Platform a = Place<Platform>("PlatformDynamic", Vector3.zero), b = Place<Platform>("PlatformDynamic", Vector3.right * 10);
        ButtonPress once = Place<ButtonPress>("Button", Vector3.zero);
        once.Targets.AddRange(new[] { a.transform, b.transform });
        // One frame runs before the press so the button and both platforms are set up before
        // Activited reaches them.
        Host.Frame();
        once.SendMessage("Activited");
        Host.Frame();
        Assert.Equal((true, true), (a.act, b.act));
        // A one-shot button destroys itself after firing, so the Unity null check on the reference
        // turns true.
        Assert.True(once == null);

        ButtonPress again = Place<ButtonPress>("Button", Vector3.zero);
        again.Targets.Add(a.transform);
        again.myltyPress = true;
        again.rePresstime = 0.5f;
        // The second Activited comes before any time has passed, so it cancels the first one's
        // effect and the platform ends up inactive.
        again.SendMessage("Activited");
        again.SendMessage("Activited");
        Assert.False(a.act);
        // The test expects 31 frames to cover the 0.5 s re-press time, so the third press counts
        // again and the button stays alive because myltyPress is set.
        Frames(31);
        again.SendMessage("Activited");
        Assert.True(a.act && again != null);
    }

    [Fact]
    public void Cell_holds_its_item_counts_hits_each_half_second_with_flicker_and_lets_the_item_go() {
        Stage();
        Cell_create cell = Place<Cell_create>("Cell", new Vector3(5, 5, 0));
        cell.ObjectT = (Transform)Resources.Load("Assets_Packed/Pref/Star", typeof(Transform));
        Host.Frame();
        Transform item = cell.transform.FindChild("Star");
        // The item is parented to the cell, 1.6 units above the cell at (5, 5, 0) and 0.1 units
        // toward the camera.
        Near(new Vector3(5, 6.6f, 0.1f), item.position);
        cell.Damaged();
        cell.Damaged();
        // Hit starts at 2. Two Damaged calls in the same frame lower it by only one, because a hit
        // counts once per half second.
        Assert.Equal(1, cell.Hit);
        Frames(7);
        // Seven frames into the blink window the renderer is off, and 25 frames later it is back
        // on, which shows the flicker.
        Assert.False(cell.renderer.enabled);
        Frames(25);
        Assert.True(cell.renderer.enabled);
        cell.Damaged();
        Frames(31);
        // The third counted hit, again spaced by 31 frames, destroys the cell. Its child is
        // unparented first, so the item survives with no parent.
        cell.Damaged();
        Host.Frame();
        Assert.True(cell == null);
        Assert.True(item != null && item.parent == null);
    }

    [Fact]
    public void DangerTimer_arms_by_distance_counts_down_shows_its_time_and_costs_lives_at_zero() {
        GameObject player = OpenLevel();
        DangerTimer bomb = Place<DangerTimer>("Bomb", new Vector3(30, 10, 0));
        // With Dis at 10 the player is out of range, so the bomb stays at mode 0. Its three-digit
        // countdown is still drawn on the HUD, each digit as one DrawTextureWithTexCoords call at
        // y 401.72.
        bomb.Dis = 10;
        Host.Frame();
        Assert.Equal(0, bomb.mode);
        var digits = Host.guiCalls.FindAll(c => c.kind == "DrawTextureWithTexCoords" && System.Math.Abs(c.position.y - 401.72f) < 0.01f);
        Assert.Equal(3, digits.Count);
        Assert.Equal(234.375f, digits[0].position.x, 2);
        // Plain Activited toggles between mode 0 and mode 1, and Activited(true) or
        // Activited(false) sets the mode directly.
        bomb.Activited();
        Assert.Equal(1, bomb.mode);
        bomb.Activited();
        Assert.Equal(0, bomb.mode);
        bomb.Activited(true);
        Assert.Equal(1, bomb.mode);
        bomb.Activited(false);

        // Raising Dis to 30 puts the player within range, so the next frame arms the bomb by
        // distance.
        bomb.Dis = 30;
        Host.Frame();
        Assert.Equal(1, bomb.mode);
        GlobalCode.Lives = 40;
        bomb.Timer = 0.05f;
        Frames(4);
        // When the timer reaches zero, Lives drops once from 40 to 7. The two further frames show
        // it does not fire again.
        Assert.Equal(7, GlobalCode.Lives);
        Frames(2);
        Assert.Equal(7, GlobalCode.Lives);
    }

    [Fact]
    public void Droped_starts_by_nearness_or_Activited_falls_faster_past_the_ground_then_respawns_or_goes() {
        GameObject player = OpenLevel();
        float x = player.transform.position.x;
        Droped near = Place<Droped>("Stone", new Vector3(x + 2, 40, 0)), far = Place<Droped>("Stone", new Vector3(x + 10, 40, 0));
        // Setting Player makes a stone start when the player is near. At x+2 it starts; at x+10 it
        // stays idle.
        near.type = far.type = Droped.Setting.Player;
        Droped back = Place<Droped>("Stone", new Vector3(x + 20, 20, 0)), gone = Place<Droped>("Stone", new Vector3(x + 30, 20, 0));
        back.repear = true;
        back.timeRepear = 0.5f;
        Host.Frame();
        Assert.Equal((true, false), (near.activ, far.activ));
        back.Activited();
        // Activited(true) marks the stone to be removed rather than reset, which is why gone is
        // null later.
        gone.Activited(true);
        Frames(70);
        float y1 = back.transform.position.y;
        Frames(10);
        float y2 = back.transform.position.y;
        Host.Frame();
        // Speed-up check: the distance fallen over ten frames must be less than ten times the very
        // next single-frame drop, so the fall is faster after passing the ground.
        Assert.True(y1 > y2 && y1 - y2 < (y2 - back.transform.position.y) * 10);
        float last = y2;
        for (int i = 0; i < 120 && back.transform.position.y > 0; i++) {
            last = back.transform.position.y;
            Host.Frame();
        }
        // The last height above zero before the stone is hidden falls between 6 and 7.5, where it
        // passes the ground.
        Assert.InRange(last, 6, 7.5f);
        Assert.False(back.renderer.enabled);
        Assert.True(gone == null);
        Frames(31);
        // After timeRepear (0.5 s, covered by 31 frames) the stone is back at its spawn point,
        // idle and visible again.
        Assert.Equal((new Vector3(x + 20, 20, 0), false, true), (back.transform.position, back.activ, back.renderer.enabled));
    }

    [Fact]
    public void Platform_eases_between_waypoints_cycles_or_stops_at_the_last_and_is_switched_by_Activited() {
        Stage();
        Platform cycling = Place<Platform>("PlatformDynamic", Vector3.zero), stopping = Place<Platform>("PlatformDynamic", Vector3.zero);
        foreach (Platform p in new[] { cycling, stopping }) {
            p.vectors3.AddRange(new[] { Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 10, 0) });
            p.spd = 1;
        }
        cycling.cicle = true;
        cycling.Activited();
        Frames(16);
        // After 16 frames from waypoint 0 toward (10, 0, 0) at spd 1, x lands in 1.3–1.6 because
        // the motion is eased rather than linear.
        Assert.InRange(cycling.transform.position.x, 1.3f, 1.6f);
        // idvec holds the position between waypoints. For the cycling platform, 2.5 lies halfway
        // between waypoint 2 (10, 10, 0) and waypoint 0 after the wrap, which gives (5, 5, 0). For
        // the stopping platform, 5 is past the end, so it holds at the last waypoint.
        cycling.idvec = 2.5f;
        stopping.idvec = 5;
        stopping.act = true;
        Host.Frame();
        Near(new Vector3(5, 5, 0), cycling.transform.position);
        Near(new Vector3(10, 10, 0), stopping.transform.position);
        // Activited(false) stops the platform. Two frames let it settle, and the next frame must
        // not move it at all.
        cycling.Activited(false);
        Frames(2);
        Vector3 held = cycling.transform.position;
        Host.Frame();
        Assert.Equal(held, cycling.transform.position);
    }

    [Fact]
    public void Carrier_swings_within_its_angle_and_carries_its_objects_turning_the_flagged_ones() {
        Stage();
        transfported carrier = Place<transfported>("Parents", new Vector3(0, 10, 0));
        carrier.angle = 30;
        carrier.speed = 90;
        Transform turned = Place<Transform>("Coin", new Vector3(5, 10, 0)), kept = Place<Transform>("Star", new Vector3(-5, 10, 0));
        carrier.objects.AddRange(new[] { turned, kept });
        carrier.rotated.AddRange(new[] { true, false });
        Frames(61);
        // After 61 frames at speed 90 the carrier is at its 30° limit. The object 5 units to the
        // right is carried to (5·cos30°, 10 + 5·sin30°) = (4.330, 12.5, 0), and the one on the
        // left to (-4.330, 7.5, 0).
        Near(new Vector3(4.330f, 12.5f, 0), turned.position);
        Near(new Vector3(-4.330f, 7.5f, 0), kept.position);
        // Only the object flagged true in rotated turns with the carrier. The other keeps its
        // world up.
        Near(carrier.transform.up, turned.up);
        Assert.Equal(Vector3.up, kept.up);
        float most = 0;
        for (int i = 0; i < 240; i++) {
            Host.Frame();
            most = System.Math.Max(most, System.Math.Abs(carrier.transform.up.x));
        }
        // Over 240 frames the largest |up.x| is sin30° = 0.5, so the swing never passes its angle.
        Assert.InRange(most, 0.49f, 0.501f);
    }

    [Fact]
    public void Most_switches_its_mode_and_LED_and_eases_the_joint_while_the_gear_turns() {
        Stage();
        Most bridge = Place<Most>("Most", Vector3.zero);
        Transform join = bridge.transform.FindChild("Join"), gear = bridge.transform.FindChild("Gear");
        Sprite_mesh led = bridge.transform.FindChild("LED").GetComponent<Sprite_mesh>();
        Frames(300);
        // Before activation, 300 frames ease the joint to point its up vector along -x.
        Near(new Vector3(-1, 0, 0), join.up);
        Vector3 gearUp = gear.up;
        bridge.Activited();
        Assert.Equal((1, true), (bridge.mode, led.activ));
        Frames(600);
        Near(Vector3.up, join.up);
        Assert.True((gear.up - gearUp).magnitude > 0.1f);
        bridge.Activited(false);
        // Switching the bridge back to mode 0 leaves the LED active.
        Assert.Equal((0, true), (bridge.mode, led.activ));
    }

    [Fact]
    public void Rock_leaves_its_Create_when_activated_and_goes_below_minus_25() {
        Stage();
        Rock rock = Place<Rock>("Rock", new Vector3(3, 4, 0)), low = Place<Rock>("Rock", new Vector3(0, -30, 0));
        Host.Frame();
        // A rock spawned below y -25 is removed on its first frame.
        Assert.True(low == null);
        rock.SendMessage("Activited", true);
        Host.Frame();
        Assert.True(rock == null);
        // The activated rock is destroyed and leaves a Coin clone at its exact position.
        Assert.Equal(new Vector3(3, 4, 0), GameObject.Find("Coin(Clone)").transform.position);
    }

    [Fact]
    public void Sprite_mesh_plays_its_frames_Once_Cicle_PingPong_or_None_and_Activited_switches_it() {
        Stage();
        string Play(Sprite_mesh.animEnum mode, int frames, bool toggle = false) {
            Host.Reset();
            Sprite_mesh sprite = Scenes.Sprite("Anim", "0", "1", "2").GetComponent<Sprite_mesh>();
            sprite.animMode = mode;
            // Setting animSpeed just above 60 makes each host frame advance one sprite frame, as
            // the expected strings show, with the mesh name being the frame label.
            sprite.animSpeed = 60.001f;
            if (toggle) sprite.Activited();
            string shown = string.Empty;
            for (int i = 0; i < frames; i++) {
                Host.Frame();
                shown += sprite.GetComponent<MeshFilter>().mesh.name;
            }
            return shown;
        }
        Assert.Equal("120120", Play(Sprite_mesh.animEnum.Cicle, 6));
        Assert.Equal("12222", Play(Sprite_mesh.animEnum.Once, 5));
        // Ping-pong holds each end for one extra frame: 1, 2, 2, 0, 1, 2, 2.
        Assert.Equal("1220122", Play(Sprite_mesh.animEnum.PingPong, 7));
        Assert.Equal("000", Play(Sprite_mesh.animEnum.None, 3));
        // Activited before the first frame switches the animation off, so the sprite stays on
        // frame 0.
        Assert.Equal("000", Play(Sprite_mesh.animEnum.Cicle, 3, true));
    }

    [Fact]
    public void Sprite_mesh2_is_cut_where_an_obstacle_above_meets_its_ray_and_its_texture_is_cut_too() {
        Stage();
        GameObject block = new GameObject("Block");
        block.transform.position = new Vector3(0, 3, 0);
        // The block spans y 2 to 4 above the grass at the origin. The grass at x 20 has nothing
        // above it.
        block.AddComponent<BoxCollider>().size = new Vector3(4, 2, 2);
        Sprite_mesh2 cut = Place<Sprite_mesh2>("Grass", Vector3.zero), whole = Place<Sprite_mesh2>("Grass", new Vector3(20, 0, 0));
        Host.Frame();
        Mesh frame = GlobalCode.GetAtlasMesh(GlobalCode.GetAtlas("Grass"));
        Mesh mesh = cut.GetComponent<MeshFilter>().mesh;
        Assert.Equal(0.5f, cut.ypos, 3);
        // The cut sprite's top vertex is lowered to y 2, where the ray meets the block, and ypos
        // 0.5 records that half the height is kept.
        Near(new Vector3(1, 2, 0), mesh.vertices[3]);
        // The top UV is moved to halfway between the atlas frame's bottom and top, so the texture
        // is cut rather than squeezed.
        Assert.Equal(frame.uv[0].y + (frame.uv[2].y - frame.uv[0].y) / 2, mesh.uv[2].y, 4);
        Assert.Equal(1, whole.ypos);
        Assert.Equal(frame.vertices, whole.GetComponent<MeshFilter>().mesh.vertices);
        Assert.Equal(frame.uv, whole.GetComponent<MeshFilter>().mesh.uv);
    }
}
