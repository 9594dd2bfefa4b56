// The engine's part: runs frames with what the user types as the input devices, and prints the screen.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    public static void Run(string line)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (a.FirstOrDefault())
            {
                case null: break;
                case "frames": Frames(int.Parse(a[1])); break;
                case "hold": Frames(int.Parse(a[2]), Keys(a[1])); break;
                case "press": Frames(1, Keys(a[1])); Frames(1); break;
                case "mouse": Frames(int.Parse(a[3]), a.Length > 4 ? Keys(a[4]) : [], new Vector2(float.Parse(a[1]), float.Parse(a[2]))); break;
                case "scroll": Frames(1, scroll: new Vector2(0, float.Parse(a[1]))); break;
                case "click": Find(a[1]).GetComponent<Button>().onClick.Invoke(); Frames(1); break;
                case "slider": Find(a[1]).GetComponent<Slider>().value = float.Parse(a[2]); Frames(1); break;
                case "drag": Drag(Find(a[1]), a.Skip(2).Select(s => float.Parse(s)).ToArray()); Frames(1); break;
                case "show": Show(); break;
                default: Console.WriteLine($"unknown command '{a[0]}'"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine($"'{line}': {e.Message}");
        }
    }

    private static void Frames(int count, KeyCode[] keys = null, Vector2 mouse = default, Vector2 scroll = default)
    {
        (Input.heldKeys, Input.mouseDelta, Input.mouseScrollDelta) = (keys ?? [], mouse, scroll);
        for (int i = 0; i < count; i++) PlayerLoop.Frame();
        (Input.heldKeys, Input.mouseDelta, Input.mouseScrollDelta) = ([], default, default);
    }

    private static KeyCode[] Keys(string names) => names.Split(',').Select(Enum.Parse<KeyCode>).ToArray();

    private static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException($"no active object named {name}");

    private static void Drag(GameObject target, float[] p)
    {
        var pointer = new PointerEventData { position = new Vector2(p[0], p[1]) };
        target.GetComponent<IBeginDragHandler>().OnBeginDrag(pointer);
        pointer.position = new Vector2(p[2], p[3]);
        target.GetComponent<IDragHandler>().OnDrag(pointer);
        target.GetComponent<IEndDragHandler>().OnEndDrag(pointer);
    }

    private static void Show()
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, cursor {Cursor.lockState}");
        if (Scenes.Player != null)
        {
            var live = Scenes.Brain.ActiveVirtualCamera;
            var look = Scenes.CharacterCamera.forward;
            Console.WriteLine($"camera {live.gameObject.name} fov {live.Lens.FieldOfView:0.#}");
            Console.WriteLine($"player {Scenes.Player.transform.position} height {Scenes.Player.GetComponent<CapsuleCollider>().height:0.00} " +
                $"yaw {MathF.Atan2(look.x, look.z) / Mathf.Deg2Rad + 0f:0} pitch {MathF.Asin(-look.y) / Mathf.Deg2Rad + 0f:0}");
            var pivot = Scenes.Pivot;
            Console.WriteLine($"inspecting {(pivot.childCount > 0 ? pivot.GetChild(0).gameObject.name : "nothing")} pivot {pivot.rotation}, flash {Scenes.Flash.intensity:0.0}");
        }
        Console.WriteLine("mixer " + string.Join(", ", Scenes.MixerParameters.Select(p => Scenes.Mixer.GetFloat(p, out var dB) ? $"{p} {dB:0.#} dB" : p)));
        Print(Scenes.Canvas.transform, 0);
    }

    // Each active UI object, indented, with its text and where it was moved to.
    private static void Print(Transform ui, int depth)
    {
        if (!ui.gameObject.activeInHierarchy) return;
        var text = ui.GetComponent<TMP_Text>();
        var position = ((RectTransform)ui).anchoredPosition;
        Console.WriteLine(new string(' ', depth * 2) + ui.gameObject.name + (position != Vector2.zero ? $" at {position}" : "") +
            (string.IsNullOrEmpty(text?.text) ? "" : ": " + text.text));
        for (int i = 0; i < ui.childCount; i++) Print(ui.GetChild(i), depth + 1);
    }
}
