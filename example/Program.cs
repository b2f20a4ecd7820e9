// The host: plays the engine's part. It registers the scenes, loads the one named by the first
// argument (the title by default; a second argument selects the dish being cooked) and reads commands from standard input, one a line, each then
// running at least one frame of 1/30 s.
using System;
using System.Globalization;
using System.Linq;
using DragonBones;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Length of one frame in seconds; every command ends with one such frame, and "wait" turns its
    /// seconds into a count of them.
    /// </summary>
    const float FrameTime = 1f / 30;

    public static void Main(string[] args)
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Scenes.Register();
        // With a second argument the dish data is prepared before the scene loads: args[1] is the
        // dish and args[0] the step's scene, so the loaded step sees a current phase matching its
        // place in that dish.
        if (args.Length > 1) Scenes.Cooking(args[1], args[0]);
        Host.LoadScene(args.Length > 0 ? args[0] : "标题");
        // One frame runs before any input, so the first command meets a scene that has already
        // advanced once.
        Host.Frame(FrameTime);
        Vector2 pointer = Vector2.zero;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped with no echo and no frame.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            // Every word after the command, rejoined with single spaces, so a name containing
            // spaces still reaches click, scene and show.
            string name = string.Join(" ", words.Skip(1));
            // Invariant culture makes "1.5" parse the same under any locale; a missing or
            // non-numeric word throws.
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                case "down":
                    pointer = new Vector2(Number(1), Number(2));
                    Host.Press(pointer);
                    break;
                case "move":
                    var to = new Vector2(Number(1), Number(2));
                    // Example: "move 4 0 4" from (0,0) sends (1,0), (2,0) and (3,0), each followed
                    // by a frame, then (4,0). With no count, or a count of 1 or less, the pointer
                    // jumps straight to the target.
                    int steps = words.Length > 3 ? int.Parse(words[3]) : 1;
                    for (int i = 1; i < steps; i++)
                    {
                        Host.Move(pointer + (to - pointer) * ((float)i / steps));
                        Host.Frame(FrameTime);
                    }
                    // The pointer keeps the target so the next "move" interpolates from here.
                    Host.Move(pointer = to);
                    break;
                case "up":
                    Host.Release();
                    break;
                case "wait":
                    // Runs one frame fewer than the total, since the frame after the switch adds
                    // the last: "wait 1" gives ceil(30 - 0.001) = 30, so 29 here plus 1. "wait
                    // 0.05" gives 2 in all, and "wait 0" still gets the single trailing frame. The
                    // 0.001 stops float error just above a whole count from adding a frame.
                    for (int i = 1; i < Math.Ceiling(Number(1) / FrameTime - 1e-3); i++) Host.Frame(FrameTime);
                    break;
                case "click":
                    if (!Host.Click(name)) Console.WriteLine("nothing to click: " + name);
                    break;
                case "scene":
                    Host.LoadScene(name);
                    break;
                case "show":
                    Console.WriteLine(Show(name));
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
            // Every command ends with one frame, unknown commands and failed clicks included.
            Host.Frame(FrameTime);
        }
    }

    /// <summary>The screen's stand-in: what a player would see of one object.</summary>
    static string Show(string name)
    {
        var o = Host.Find(name);
        if (o == null) return name + ": none";
        // The cast to Vector2 drops z from the printed position.
        var text = o.name + ": " + (o.activeInHierarchy ? "shown" : "hidden") + " at " + (Vector2)o.transform.position;
        // Takes the SpriteRenderer's sprite if there is one, else the Image's.
        var sprite = o.GetComponent<SpriteRenderer>()?.sprite ?? o.GetComponent<Image>()?.sprite;
        if (o.GetComponent<SpriteRenderer>() is SpriteRenderer renderer && !renderer.enabled) text += ", not drawn";
        if (sprite != null) text += $", sprite {sprite.name} {sprite.rect.width:0}x{sprite.rect.height:0}";
        // Fill is printed only below 1, so a full image adds nothing.
        if (o.GetComponent<Image>() is Image image && image.fillAmount < 1) text += $", filled {image.fillAmount:0.00}";
        if (o.GetComponent<Text>() is Text t) text += ", text \"" + t.text + "\"";
        if (o.GetComponent<ParticleSystem>() is ParticleSystem ps) text += ps.isPlaying ? ", playing" : ", stopped";
        if (o.GetComponent<Toggle>() is Toggle toggle) text += ", toggle " + (toggle.isOn ? "on" : "off");
        if (o.GetComponent<UnityArmatureComponent>()?.animation.lastAnimationState is DragonBones.AnimationState s) text += ", animation " + s.name;
        return text;
    }
}
