// The start: builds the scene, then plays the game from commands typed one a line on stdin.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Help = "commands: tap X Y, click NAME, type NAME TEXT, key NAME, wait SECONDS, show, quit";

    public static void Main(string[] args)
    {
        Scene.Start(args.Length > 0 ? args[0] : "playerprefs.json");
        string line;
        while (!Player.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space), rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (command == "quit")
            {
                break;
            }
            if (command.Length > 0)
            {
                Run(command, rest);
            }
        }
        Player.Quit();
        PlayerPrefs.Save();
    }

    static void Run(string command, string rest)
    {
        string[] words = rest.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        switch (command)
        {
            case "tap":
                string[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (xy.Length == 2 && TryFloat(xy[0], out float x) && TryFloat(xy[1], out float y))
                {
                    Player.Tap(new Vector2(x, y));
                }
                else
                {
                    Console.WriteLine("usage: tap X Y");
                }
                break;
            case "click":
                GameObject button = Scene.Find(rest, g => g.GetComponent<Button>() != null);
                if (button == null)
                {
                    Console.WriteLine("no button " + rest);
                }
                else if (!Player.Click(button))
                {
                    Console.WriteLine("click " + rest + ": onClick did not run");
                }
                break;
            case "type":
                GameObject field = words.Length > 0 ? Scene.Find(words[0], g => g.GetComponent<InputField>() != null) : null;
                if (field == null)
                {
                    Console.WriteLine("no input field " + (words.Length > 0 ? words[0] : ""));
                }
                else
                {
                    field.GetComponent<InputField>().text = words.Length > 1 ? words[1] : "";
                }
                break;
            case "key":
                if (Enum.TryParse(rest, true, out KeyCode key) && key != KeyCode.None)
                {
                    Player.Key(key);
                }
                else
                {
                    Console.WriteLine("no key " + rest);
                }
                break;
            case "wait":
                if (TryFloat(rest, out float seconds))
                {
                    Player.Wait(seconds);
                }
                else
                {
                    Console.WriteLine("usage: wait SECONDS");
                }
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command " + command + "; " + Help);
                break;
        }
    }

    static bool TryFloat(string s, out float value)
    {
        return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }

    /// <summary>
    /// The screen as text: each active object, indented by depth, with what it shows.
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        bool world = false;
        foreach (var (go, _, depth) in Scene.All(true))
        {
            // Objects outside the Canvas stand in the world and show their place.
            if (depth == 0)
            {
                world = go.name != "Canvas";
            }
            sb.Append(' ', 2 * depth).Append(Scene.Label(go.transform));
            Text text = go.GetComponent<Text>();
            if (text)
            {
                sb.Append(" text=\"").Append((text.text ?? "").Replace("\n", "\\n")).Append('"');
            }
            Image image = go.GetComponent<Image>();
            if (image)
            {
                sb.Append(" sprite=").Append(image.sprite ? image.sprite.name : "none");
            }
            SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
            if (sr)
            {
                sb.Append(" sprite=").Append(sr.sprite ? sr.sprite.name : "none");
            }
            Button button = go.GetComponent<Button>();
            if (button)
            {
                sb.Append(button.interactable ? " [button]" : " [button, not interactable]");
            }
            InputField input = go.GetComponent<InputField>();
            if (input)
            {
                sb.Append(" input=\"").Append(input.text).Append('"');
            }
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio)
            {
                sb.Append(" volume=").Append(audio.volume.ToString(CultureInfo.InvariantCulture));
            }
            Animator animator = go.GetComponent<Animator>();
            if (animator)
            {
                sb.Append(" state=").Append(animator.CurrentState ?? "none").Append(animator.enabled ? "" : " (off)");
            }
            if (world || sr || go.GetComponent<Collider2D>())
            {
                Vector3 p = go.transform.position;
                sb.Append(" at (").Append(p.x.ToString("0.##", CultureInfo.InvariantCulture)).Append(", ")
                    .Append(p.y.ToString("0.##", CultureInfo.InvariantCulture)).Append(')');
            }
            sb.Append('\n');
        }
        return sb.ToString();
    }
}
