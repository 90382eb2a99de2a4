/*
 * Checks movement that goes through the physics step: the player's landing, jumping, running and
 * respawn on the shipped level, a platform carrying the player, and Vagon driving along a ground
 * line built from a point string. Positions are read after fixed frame counts or after loops
 * bounded by a frame cap, so a regression fails the assert instead of hanging.
 */
using UnityEngine;
using Xunit;

public class PhysicsTests : Game {
    [Fact]
    public void Player_lands_on_the_ground_jumps_only_when_grounded_runs_and_respawns_below() {
        GameObject go = OpenLevel();
        Player player = go.GetComponent<Player>();
        Frames(30);
        // The spawn settles with the player's center at y 7.5 on the level collider.
        Assert.Equal(7.5f, go.transform.position.y, 2);
        Assert.True(go.GetComponent<CharacterController>().isGrounded);

        Host.keys.Add(KeyCode.Space);
        Host.Frame();
        float rising = player.Velocity[1];
        Host.Frame();
        // The jump starts faster than 50 upward and then slows under gravity.
        Assert.True(rising > 50 && player.Velocity[1] < rising);
        Assert.True(go.transform.position.y > 8);
        Host.keys.Clear();
        Frames(60);
        Assert.Equal(7.5f, go.transform.position.y, 2);

        Host.keys.Add(KeyCode.RightArrow);
        Frames(30);
        Host.keys.Clear();
        Assert.InRange(go.transform.position.x, 20, 25);

        // With the level collider off, the player falls until the respawn teleports it back to
        // (10, 8, 0), which stops the loop since x is no longer above 10. A life is lost from the
        // starting 3.
        GameObject.Find("Level").GetComponent<MeshCollider>().enabled = false;
        for (int i = 0; i < 60 && go.transform.position.x > 10; i++) Host.Frame();
        Assert.Equal(new Vector3(10, 8, 0), go.transform.position);
        Assert.True(GlobalCode.Lives < 3);
    }

    [Fact]
    public void Vagon_drives_toward_its_waypoint_along_the_ground() {
        Stage();
        // The ground runs from x 0 to 100 at y 0, so a vagon placed beyond it has nothing to drive
        // on.
        Ground("(0.0, 0.0, 0.0);(100.0, 0.0, 0.0)");
        Vagon vagon = Place<Vagon>("Vagon", new Vector3(10, 3.5f, 0));
        vagon.Xposs.Add(40);
        vagon.Activited(true);
        Frames(120);
        Assert.True(vagon.transform.position.x > 30);
        Assert.InRange(vagon.transform.position.y, 2.5f, 4.5f);
    }

    [Fact]
    public void Player_rides_a_moving_platform_and_stays_inside_the_level() {
        GameObject go = OpenLevel();
        Frames(10);
        Vector3 p = go.transform.position;
        Platform platform = Place<Platform>("PlatformDynamic", p + new Vector3(0, -1.3f, 0));
        platform.vectors3.AddRange(new[] { platform.transform.position, platform.transform.position + new Vector3(20, 0, 0) });
        platform.spd = 0.5f;
        platform.act = true;
        Frames(61);
        // The platform sits 1.3 below the player and moves 20 units at spd 0.5. After 61 frames it
        // is halfway, and the carried player has moved 10 units with it.
        Assert.Equal(p.x + 10, go.transform.position.x, 0);
        Assert.Equal(8.2f, go.transform.position.y, 2);

        Host.keys.Add(KeyCode.LeftArrow);
        Frames(120);
        // Holding left for 120 frames stops the player at exactly x 2, the level's left limit.
        Assert.Equal(2, go.transform.position.x);
    }

    [Fact]
    public void Vagon_stops_at_its_last_waypoint_once_throws_bodies_and_is_removed_below_minus_15() {
        Stage();
        Ground("(0.0, 0.0, 0.0);(100.0, 0.0, 0.0)");
        Vagon vagon = Place<Vagon>("Vagon", new Vector3(10, 3.5f, 0));
        vagon.Xposs.AddRange(new[] { 20f, 30f });
        vagon.mode = Vagon.Setting.Once;
        vagon.Activited();
        Rigidbody body = Place<Rigidbody>("Rock", new Vector3(10, 4, 0));
        Host.Frame();
        // A body resting on the vagon is released: no longer kinematic, with its collider off.
        Assert.False(body.isKinematic);
        Assert.False(body.collider.enabled);
        for (int i = 0; i < 600 && vagon.activ; i++) Host.Frame();
        // In Once mode the vagon stops after its last waypoint: pos is 2 and x is 30.
        Assert.Equal(2, vagon.pos);
        Assert.Equal(30, vagon.transform.position.x, 0);

        Vagon falling = Place<Vagon>("Vagon", new Vector3(200, 3.5f, 0));
        Frames(120);
        // At x 200, past the ground's end, the vagon falls and is removed once it goes below -15.
        Assert.True(falling == null);
    }
}
