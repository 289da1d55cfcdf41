/*
 * Checks the runner during a run: its lean and sideways position after a touch, the camera
 * trailing it, the wider lane once the start zone is left, how the gate halts it and pauses
 * steering, and where the special spawner puts its item.
 */
using UnityEngine;
using Xunit;

public class RunTests
{
    /// <summary>
    /// Turns the 0..360 z angle into -180..180, so a lean of 345 reads as -15.
    /// </summary>
    static float Lean(GameObject go)
    {
        float z = go.transform.rotation.eulerAngles.z;
        return z > 180f ? z - 360f : z;
    }

    [Fact]
    public void RunnerMovesUpAndFollowsTheFinger()
    {
        using var play = new Play();
        float pickUpX = play["FirstLevelPickUp"].transform.position.x;
        Assert.InRange(pickUpX, -5f, 5f);
        Assert.NotEqual(0f, pickUpX);

        // An x of 413 is right of the 720-wide screen's middle at 360, so the runner leans right,
        // which is a negative angle.
        play.Do("send Menu StartGame\nwait 0.3\ntouch 413 640\nwait 0.1");
        Assert.InRange(Lean(play["player"]), -15f, -0.5f);
        play.Do("wait 2");
        var player = play["player"].transform.position;
        var camera = play["MainCamera"].transform.position;
        Assert.Equal(1.0, player.x, 0.1);
        Assert.InRange(player.y - camera.y, 2.9f, 3.6f);
        // 0.3 + 0.1 + 2 s after StartGame, at 5 units a second from -16, gives -4.
        Assert.Equal(-16 + 5 * 2.4, camera.y, 0.2);

        // The test moves the camera off its depth, and one short wait must put z back to -10.
        play["MainCamera"].transform.position = new Vector3(0f, camera.y, -1001f);
        play.Do("wait 0.05");
        Assert.Equal(-10f, play["MainCamera"].transform.position.z);
    }

    [Fact]
    public void LaneWidensAfterLeavingTheStartZone()
    {
        using var play = new Play();
        play.Do("send Menu StartGame\nwait 0.3\ntouch 700 640\nwait 1");
        // In the start zone, a touch at the screen's edge only gets the runner to x 2.5.
        Assert.Equal(2.5f, play["player"].transform.position.x, 3);
        Assert.Equal(0f, Lean(play["player"]));
        play.Do("apart player StartMovement\nwait 0.05");
        Assert.Equal(-15f, Lean(play["player"]), 2);
        play.Do("wait 1");
        Assert.Equal(6.375, play["player"].transform.position.x, 0.05);
        play.Do("touch 720 640\nwait 1");
        Assert.Equal(6.6f, play["player"].transform.position.x, 3);
    }

    [Fact]
    public void GateStopsTheRunAndPausesSteering()
    {
        using var play = new Play();
        play.Do("send Menu StartGame\nwait 0.3\ncontact player Gate\nwait 0.05");
        var before = play["player"].transform.position;
        play.Do("touch 600 640\nwait 0.15");
        Assert.Equal(before, play["player"].transform.position);
        play.Do("wait 0.2");
        Assert.NotEqual(before.x, play["player"].transform.position.x);
        play.Do("release\nwait 0.1");
        float stuck = play["player"].transform.position.y;
        play.Do("wait 0.2");
        Assert.Equal(stuck, play["player"].transform.position.y);
        play.Do("apart player Gate\nwait 0.2");
        // After leaving the gate, the runner climbs 1 unit in 0.2 s, which is 5 units a second.
        Assert.Equal(stuck + 1f, play["player"].transform.position.y, 0.05);
    }

    [Fact]
    public void SpecialSpawnerPlacesAnItemAheadAndMovesOn()
    {
        using var play = new Play();
        play.Do("contact player SpecialSpawner\nwait 0.05");
        var item = GameObject.Find("SpecialItem(Clone)").transform.position;
        Assert.InRange(item.x, -5f, 5f);
        Assert.Equal(2f + 20f + item.x, item.y, 3);
        Assert.Equal(22f, play["SpecialSpawner"].transform.position.y, 3);
        Assert.True(play.Saw("SpecialItem(Clone) appears at"));
    }
}
