// The start: builds the game's scene and plays it. An optional first argument seeds Random. Each line
// of standard input names the keys held (KeyCode names) and may end with a number of steps of 0.02 s;
// after them the state is printed.
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            Random.InitState(int.Parse(args[0]));
        }
        Scene scene = Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int steps = words.Length > 0 && int.TryParse(words[^1], out int n) ? n : 1;
            KeyCode[] keys = words.Where(w => !int.TryParse(w, out _)).Select(w => Enum.Parse<KeyCode>(w, true)).ToArray();
            for (int i = 0; i < steps; i++)
            {
                Engine.Step(0.02f, keys);
            }
            Print(scene);
        }
    }

    static void Print(Scene scene)
    {
        Vector3 position = scene.creature.transform.position;
        Console.WriteLine($"time {Time.time:F2}: title {(scene.title.activeSelf ? "shown" : "gone")}, creature at {position} moving {scene.creature.GetComponent<Rigidbody>().velocity}");
        Console.WriteLine($"  camera at {scene.camera.transform.position}, wall {scene.wall.GetComponent<Renderer>().sharedMaterial}");
        AppendageLabel[] labels = Object.FindObjectsOfType<AppendageLabel>();
        foreach (Appendage limb in Object.FindObjectsOfType<Appendage>().Where(a => a.isAppendageRoot && a.enabled))
        {
            AppendageLabel label = labels.FirstOrDefault(l => l.appendage == limb);
            string text = label == null ? "none" : Lit(label.textDown) + " " + Lit(label.textUp);
            Console.WriteLine($"  limb at {limb.transform.position}: keys {limb.downKey}/{limb.upKey}, hinge target {limb.GetComponent<HingeJoint>().spring.targetPosition:F1}, label {text}");
        }
        Attachable[] loose = Object.FindObjectsOfType<Attachable>();
        Attachable nearest = loose.OrderBy(a => Vector3.Distance(a.transform.position, position)).FirstOrDefault();
        Console.WriteLine($"  loose limbs {loose.Length}" + (nearest == null ? "" : $", nearest at {nearest.transform.position}"));
        Console.WriteLine($"  scientist at {scene.scientist.transform.position}, axe {(Time.time <= scene.scientist.axe.axeEffectiveUntil ? "live" : "idle")}");
    }

    // A lit label shows its key in brackets.
    static string Lit(TMPro.TextMeshProUGUI text) => text.color.Equals(Color.black) ? $"[{text.text}]" : text.text;
}
