using System;
using System.Globalization;
using Fungus;
using UnityEngine;

/// <summary>
/// The engine's part that no script holds: loads the game's scene, built in code with the scripts'
/// public fields set as the scene sets them, and drives its frames with the player's mouse.
/// </summary>
public static class Scene
{
    public static void Load()
    {
        Engine.Clear();
        var socket = Make("socket", 0, 0);
        var device = socket.AddComponent<object_1>();
        var manager = socket.AddComponent<game_manager>();
        manager.flowchart = new GameObject("flowchart").AddComponent<Flowchart>();

        var screw = Part("screw", 0, 0, 0.4f, true);
        device.screw_1 = ScrewSlot("screw_1", -1.5f, screw, socket);
        device.screw_2 = ScrewSlot("screw_2", 1.5f, screw, socket);

        // The cover slot is made before the battery slot under it, so a click on both lifts the cover.
        device.cover = Make("cover_1_slot", 0, 0, 2);
        var cover = device.cover.AddComponent<cover_1_slot>();
        cover.parent = socket;
        cover.cover_1_prefab = Part("cover_1", 0, 0, 1.6f, true);

        device.battery = Make("battery_slot", 0, 0, 1);
        var battery = device.battery.AddComponent<battery_slot>();
        battery.parent = socket;
        battery.state = 1;
        battery.old_battery = Part("old_battery", 0, 0, 0.8f, true);
        battery.new_battery = Part("new_battery", 0, 0, 0.8f, true);
        battery.note = Part("note", 0, 0, 0.6f, true);

        foreach (var reverse in new[] { false, true })
        {
            var gear = Make(reverse ? "gear_2" : "gear_1", 0, 0).AddComponent<gear>();
            gear.parent = socket;
            gear.xofs = reverse ? 0.5f : -0.5f;
            gear.yofs = 0.5f;
            gear.reverse = reverse;
        }
        Make("hp_bar", -4, 4).AddComponent<hp_bar>().parent = socket;

        device.scene_fader = Make("scene_fader", 0, 0);
        device.scene_fader.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        device.scene_fader.AddComponent<scene_fader>();

        Tool("screwdriver", 4, 1);
        Tool("battery_tool", 6, 3);
        Part("new_battery", 4, -3, 0.8f, true, false);
        Engine.Frame();
    }

    /// <summary>One line of the player's input: move X Y, down, up, wait N or show.</summary>
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "move":
                    Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    Engine.Frame();
                    break;
                case "down":
                case "up":
                    Input.buttonHeld = words[0] == "down";
                    Engine.Frame();
                    break;
                case "wait":
                    for (int frames = int.Parse(words[1]); frames > 0; frames--) Engine.Frame();
                    break;
                case "show":
                    Console.WriteLine(Engine.Screen());
                    break;
                default:
                    throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("unknown command: " + line);
        }
    }

    // An object with a sprite renderer and, where a size is given, a square collider.
    static GameObject Make(string name, float x, float y, float size = 0, bool trigger = false, bool prefab = false)
    {
        var obj = new GameObject(name, prefab);
        obj.transform.position = new Vector3(x, y);
        obj.AddComponent<SpriteRenderer>();
        if (size > 0)
        {
            var collider = obj.AddComponent<PolygonCollider2D>();
            collider.width = collider.height = size;
            collider.isTrigger = trigger;
        }
        return obj;
    }

    static GameObject Part(string name, float x, float y, float size, bool trigger, bool prefab = true)
    {
        var part = Make(name, x, y, size, trigger, prefab);
        part.AddComponent<draggable>();
        return part;
    }

    static GameObject ScrewSlot(string name, float x, GameObject screw, GameObject socket)
    {
        var obj = Make(name, x, 1.5f, 0.5f);
        var slot = obj.AddComponent<screw_slot>();
        slot.parent = socket;
        slot.xofs = x;
        slot.yofs = 1.5f;
        slot.screw_prefab = screw;
        slot.state = 2;
        return obj;
    }

    // A tool and its tip, one unit above it, which the slots know by its name.
    static void Tool(string name, float x, int toolType)
    {
        var tool = Part(name, x, 0, 1, false, false);
        var tip = Make("tool_active_point_collider", x, 1, 0.3f, true).AddComponent<tool_active_point>();
        tip.parent = tool;
        tip.yofs = 1;
        tip.toolType = toolType;
    }
}
