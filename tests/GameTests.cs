/*
 * Plays the example's scene through Scene.Command, the same text commands that Program reads from
 * standard input, and checks the game's state afterwards through GameObject.Find, component
 * fields, sprite names and the console lines that the dialogue blocks print. Each test instance
 * captures the console first, then loads a fresh scene. The step arrays below are built once and
 * replayed by Play, so a test is a sequence of mouse gestures followed by assertions.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's scene is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each thing the player does in the game, played on the example's scene as a player's mouse would.</summary>
public class GameTests
{
    /// <summary>
    /// Holds every line written since this test began, including the block names that
    /// Flowchart.ExecuteBlock prints; Count reads it.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so each one starts from Scene.Load, which clears
    /// the global scene and the input first.
    /// </summary>
    public GameTests()
    {
        // Redirected before loading, so anything printed while the scene starts is captured too.
        Console.SetOut(output);
        Scene.Load();
    }

    // Press at one point, drag to another and release there.
    static string[] Drag(string from, string to) => new[] { "move " + from, "down", "move " + to, "up" };

    /// <summary>
    /// A tool's tip sits one unit above it, so dropping the screwdriver at -1.5 0.5 puts its tip at
    /// -1.5 1.5, on screw_1; the second drag moves it from there onto screw_2.
    /// </summary>
    static readonly string[] UnscrewBoth = Drag("4 0", "-1.5 0.5").Concat(Drag("-1.5 0.5", "1.5 0.5")).ToArray();
    // Click the cover, then take its copy off the device.
    static readonly string[] LiftCover = new[] { "move 0 -0.8", "down", "up" }.Concat(Drag("0 1", "0 4")).ToArray();
    /// <summary>
    /// Moves the battery tool from 6 0 so that its tip lands at 0 0, on the battery slot.
    /// </summary>
    static readonly string[] PullBattery = Drag("6 0", "0 -1");
    // The battery tool, lying on the slot, lifted off it and put back on.
    static readonly string[] PullAgain = { "move 0 -1", "down", "move 3 -1", "move 0 -1", "up" };
    /// <summary>
    /// The loose new battery lies at 4 -3; it is dropped at the slot's centre.
    /// </summary>
    static readonly string[] NewBattery = Drag("4 -3", "0 0");
    static readonly string[] CloseCover = Drag("0 3.5", "0 0");
    // The battery tool dropped on a screw, then picked up and dropped there three more times.
    static readonly string[] WrongMoves = Drag("6 0", "-1.5 0.5").Concat(new[] { "down", "up", "down", "up", "down", "up" }).ToArray();

    /// <summary>
    /// Flattens the step arrays and runs their commands in order, one frame or more each.
    /// </summary>
    static void Play(params string[][] steps)
    {
        foreach (var line in steps.SelectMany(s => s)) Scene.Command(line);
    }

    /// <summary>
    /// Finds only objects in the running scene, by exact name, so prefabs are never returned.
    /// </summary>
    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Null when no sprite is set or its PNG is absent from the build's Resources folder.
    /// </summary>
    static string SpriteOf(string name) => Get<SpriteRenderer>(name).sprite?.name;

    /// <summary>
    /// A tuple, so Assert.Equal compares all three coordinates at once.
    /// </summary>
    static (float, float, float) PositionOf(string name)
    {
        var position = GameObject.Find(name).transform.position;
        return (position.x, position.y, position.z);
    }

    /// <summary>
    /// The device's script lives on the socket object.
    /// </summary>
    static object_1 Device => Get<object_1>("socket");

    /// <summary>
    /// Counts whole lines, trimmed, that equal the text exactly.
    /// </summary>
    int Count(string line) => output.ToString().Split('\n').Count(l => l.Trim() == line);

    [Fact]
    public void Drag_follows_the_mouse_with_the_grab_offset_and_stays_where_released()
    {
        // Grabbed at 0.25 above the screwdriver's centre (4, 0), so at 1 -3 its centre is at y
        // -3.25; while held it sits at z 10.
        Play(new[] { "move 4 0.25", "down", "move 1 -3" });
        Assert.Equal((1f, -3.25f, 10f), PositionOf("screwdriver"));
        // The tip follows, one unit above the tool.
        Assert.Equal((1f, -2.25f, 10f), PositionOf("tool_active_point_collider"));
        Play(new[] { "up", "move 3 3" });
        // Released, it goes back to z 0, and the later move leaves it where it was.
        Assert.Equal((1f, -3.25f, 0f), PositionOf("screwdriver"));
    }

    [Fact]
    public void Screwdriver_takes_the_screws_out_one_by_one()
    {
        // Passing over a screw and letting go elsewhere leaves it in.
        Play(new[] { "move 4 0", "down", "move -1.5 0.5", "move 3 -3", "up" });
        Assert.Equal(2, Get<screw_slot>("screw_1").state);
        // The screwdriver was left at 3 -3.
        Play(Drag("3 -3", "-1.5 0.5"));
        Assert.Equal(0, Get<screw_slot>("screw_1").state);
        Assert.Equal("screw_socket_1", SpriteOf("screw_1"));
        Assert.Equal((-1.5f, 2f, -6f), PositionOf("screw(Clone)"));
        Assert.Equal(1, Device.state);
        Play(Drag("-1.5 0.5", "1.5 0.5"));
        Assert.Equal("screw_socket_1", SpriteOf("screw_2"));
        Assert.Equal(2, Device.state);
    }

    [Fact]
    public void Click_lifts_the_cover_once_the_screws_are_out_and_shows_the_inside()
    {
        Play(UnscrewBoth, LiftCover);
        Assert.Equal(1, Get<cover_1_slot>("cover_1_slot").state);
        Assert.Equal("pocketwatchcoverslot", SpriteOf("cover_1_slot"));
        Assert.NotNull(GameObject.Find("cover_1(Clone)"));
        Assert.Equal(3, Device.state);
        Assert.True(Get<SpriteRenderer>("gear_1").enabled);
        Assert.True(Get<SpriteRenderer>("battery_slot").enabled);
        Assert.Equal("broken1", SpriteOf("battery_slot"));
    }

    [Fact]
    public void Cover_stays_on_while_a_screw_is_in()
    {
        // Only screw_1 is taken out before the click.
        Play(Drag("4 0", "-1.5 0.5"), new[] { "move 0 -0.8", "down", "up" });
        Assert.Equal(0, Get<cover_1_slot>("cover_1_slot").state);
        Assert.Null(GameObject.Find("cover_1(Clone)"));
        Assert.Equal(1, Device.state);
    }

    [Fact]
    public void Battery_tool_pulls_the_battery_and_the_note_comes_only_the_first_time()
    {
        Play(UnscrewBoth, LiftCover, new[] { "move 6 0", "down", "move 0 -1", "move 3 -3", "up" });
        Assert.Equal(1, Get<battery_slot>("battery_slot").state);
        // Lying at 3 -3, the tool is dragged again so that its tip reaches the slot.
        Play(Drag("3 -3", "0 -1"));
        Assert.Equal(0, Get<battery_slot>("battery_slot").state);
        Assert.Equal("battery_slot_1", SpriteOf("battery_slot"));
        Assert.NotNull(GameObject.Find("old_battery(Clone)"));
        Assert.NotNull(GameObject.Find("note(Clone)"));
        Assert.Equal(1, Count("Find Note"));
        Play(NewBattery, PullAgain);
        Assert.NotNull(GameObject.Find("new_battery(Clone)"));
        Assert.Equal(1, Count("Find Note"));
        // Pulling a second time adds no second note copy.
        Assert.Single(Engine.objects, o => o.name == "note(Clone)");
    }

    [Fact]
    public void Wrong_tool_on_the_battery_costs_hp_and_leaves_it()
    {
        // UnscrewBoth leaves the screwdriver at 1.5 0.5; this drag brings its tip onto the battery
        // slot.
        Play(UnscrewBoth, LiftCover, Drag("1.5 0.5", "0 -1"), new[] { "move 5 5", "down", "up" });
        Assert.Equal(3, Get<game_manager>("socket").hp);
        Assert.Equal(1, Get<battery_slot>("battery_slot").state);
        Assert.Null(GameObject.Find("old_battery(Clone)"));
    }

    [Fact]
    public void New_battery_runs_the_gears_in_opposite_directions_and_the_old_one_stops_them()
    {
        // The drag from 0 0.5 to -3 -2 is undone later by the drag from -3 -2 back to 0 0.
        Play(UnscrewBoth, LiftCover, PullBattery, Drag("0 0.5", "-3 -2"), NewBattery, new[] { "wait 2" });
        Assert.Equal("new_battery_1", SpriteOf("battery_slot"));
        Assert.True(Device.running);
        var turned = GameObject.Find("gear_1").transform.eulerAngles.z;
        Assert.True(turned > 0);
        // Equal and opposite to three decimal places.
        Assert.Equal(-turned, GameObject.Find("gear_2").transform.eulerAngles.z, 3);
        Play(PullAgain, Drag("-3 -2", "0 0"));
        Assert.Equal("broken1", SpriteOf("battery_slot"));
        Assert.False(Device.running);
        turned = GameObject.Find("gear_1").transform.eulerAngles.z;
        Play(new[] { "wait 2" });
        // No turning happens over the two frames once the device has stopped.
        Assert.Equal(turned, GameObject.Find("gear_1").transform.eulerAngles.z);
    }

    [Fact]
    public void Cover_copy_closes_the_device_and_hides_the_inside()
    {
        Play(UnscrewBoth, LiftCover, CloseCover);
        Assert.Equal("pocketwatchcover", SpriteOf("cover_1_slot"));
        Assert.Null(GameObject.Find("cover_1(Clone)"));
        Assert.Equal(2, Device.state);
        Assert.False(Get<SpriteRenderer>("gear_2").enabled);
        Assert.False(Get<SpriteRenderer>("battery_slot").enabled);
    }

    [Fact]
    public void Screw_copy_fills_an_empty_slot()
    {
        // The screw copy sits at -1.5 2 after unscrewing, and 1.5 is the slot's height.
        Play(UnscrewBoth, Drag("-1.5 2", "-1.5 1.5"));
        Assert.Equal(2, Get<screw_slot>("screw_1").state);
        Assert.Equal("screw_screwed_1", SpriteOf("screw_1"));
        Assert.Equal(1, Device.state);
    }

    [Fact]
    public void Closed_running_device_fades_out_to_the_success_dialogue_once()
    {
        // The mouse is moved away so no object is under it while the frames run.
        Play(UnscrewBoth, LiftCover, PullBattery, NewBattery, CloseCover,
            Drag("-1.5 2", "-1.5 1.5"), Drag("1.5 2", "1.5 1.5"), new[] { "move 5 5", "wait 100" });
        Assert.Equal(0, Device.state);
        // Partly faded after 100 frames, with no success line yet.
        Assert.InRange(Get<SpriteRenderer>("scene_fader").color.a, 0.4f, 0.6f);
        Assert.Equal(0, Count("Critical Success"));
        Play(new[] { "wait 110" });
        Assert.Equal(1, Count("Critical Success"));
    }

    [Fact]
    public void Each_wrong_move_costs_one_hp_and_the_bar_shows_what_is_left()
    {
        // The bar's sprite is named after the hp left, starting at 4.
        Assert.Equal("4", SpriteOf("hp_bar"));
        Play(Drag("6 0", "-1.5 0.5"));
        Assert.Equal(2, Get<screw_slot>("screw_1").state);
        Assert.Equal("3", SpriteOf("hp_bar"));
        // A click elsewhere, with the tool lying on the slot, is no wrong move.
        Play(new[] { "move 5 5", "down", "up", "move -1.5 0.5" });
        Assert.Equal("3", SpriteOf("hp_bar"));
        // The tool still lies on screw_1 under the mouse, so each further click costs one hp: from
        // 3 down to 0.
        foreach (var left in new[] { "2", "1", "0" })
        {
            Play(new[] { "down", "up" });
            Assert.Equal(left, SpriteOf("hp_bar"));
        }
    }

    [Fact]
    public void No_hp_left_asks_for_the_failure_dialogue_every_frame()
    {
        // Four wrong moves in all leave no hp.
        Play(WrongMoves);
        var before = Count("Critical Failure");
        Play(new[] { "wait 3" });
        // Three more frames print three more failure lines.
        Assert.Equal(before + 3, Count("Critical Failure"));
    }
}
