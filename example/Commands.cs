// The start's commands: what Unity's input, physics and ad service hand the game, one line at a
// time (see README). A fault or an unknown name prints an error line and play goes on.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Stubs;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Commands
{
    /// <summary>
    /// Catches everything so one bad line costs only an "error:" line; a fault thrown inside a
    /// method called through reflection arrives wrapped in TargetInvocationException, so the inner
    /// exception's message is printed instead.
    /// </summary>
    public static void Run(string line)
    {
        try { Execute(line); }
        catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
    }

    /// <summary>Runs one command line; a fault is thrown.</summary>
    public static void Execute(string line)
    {
        // The comment is removed before splitting on spaces, with empty pieces dropped, so "
        // click  A.B 3 # note" gives ["click", "A.B", "3"].
        string[] words = Uncomment(line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank or comment-only line does nothing.
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "frames":
                // Runs n frames but stops early once Host.quit turns true; a count of 0 or less
                // runs none.
                for (int i = int.Parse(words[1]); i > 0 && !Host.quit; i--) Host.Frame();
                break;
            // The remaining words are parsed as ints and boxed, so Click can choose an overload by
            // them: "click A.B 3 4" looks for B(int, int).
            case "click": Click(words[1], words.Skip(2).Select(w => (object)int.Parse(w)).ToArray()); break;
            // The invariant culture makes "540.5" parse the same under every locale.
            case "mouse": Input.SetMouse(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
            case "down": Input.SetButton(true); break;
            case "up": Input.SetButton(false); break;
            // The word must match a KeyCode member's name, with the same case.
            case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1])); break;
            case "contact": Host.Contact(Find(words[1]), Find(words[2])); break;
            case "ad": Advertisement.SetNextResult(Enum.Parse<ShowResult>(words[1])); break;
            case "screen": Screen.SetResolution(int.Parse(words[1]), int.Parse(words[2]), true); break;
            case "pause": Host.Pause(); break;
            case "show": Show(); break;
            case "quit": Application.Quit(); break;
            // Run turns this into an error line.
            default: throw new ArgumentException("unknown command " + words[0]);
        }
    }

    /// <summary>The line without its comment, which starts at a # that begins a word.</summary>
    public static string Uncomment(string line) => Regex.Replace(line, @"(^|\s)#.*", "");

    /// <summary>Calls Type.Method on the first active component of that type, as a button does.</summary>
    static void Click(string target, object[] args)
    {
        // "Type.Method": the first piece names the type and the last the method, so a target with
        // no dot uses the same word for both.
        string[] parts = target.Split('.');
        Type type = typeof(GamePlayController).Assembly.GetType(parts[0]) ?? typeof(AdsController).Assembly.GetType(parts[0])
            ?? throw new ArgumentException("unknown type " + parts[0]);
        Object component = Object.FindObjectsOfType(type).FirstOrDefault() ?? throw new ArgumentException("no active " + parts[0]);
        // The overload is matched by the exact argument types, so with no arguments only a
        // parameterless public method matches.
        MethodInfo method = type.GetMethod(parts.Last(), args.Select(a => a.GetType()).ToArray())
            ?? throw new ArgumentException("unknown method " + target);
        method.Invoke(component, args);
    }

    /// <summary>The active object of that name; name#k is the k-th one, from 0.</summary>
    static GameObject Find(string name)
    {
        // "Ball#2" gives ["Ball", "2"], the third active Ball in Host.Objects order; an index past
        // the last match yields null and so throws.
        string[] parts = name.Split('#');
        return Host.Objects.Where(go => go.name == parts[0] && go.activeInHierarchy)
            .ElementAtOrDefault(parts.Length > 1 ? int.Parse(parts[1]) : 0) ?? throw new ArgumentException("no active object " + name);
    }

    static void Show()
    {
        // Prints the scene name, then each tree from its roots, then every pref as key=value.
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in Host.Objects.Where(go => go.transform.parent == null)) Show(go, 1);
        foreach (var pref in PlayerPrefs.All) Console.WriteLine(pref.Key + "=" + pref.Value);
    }

    static void Show(GameObject go, int depth)
    {
        // Roots come in at depth 1, so they are indented two spaces and each level adds two more.
        string line = new string(' ', depth * 2) + go.name;
        // An inactive object gets only its name and marker, and its children are not listed.
        if (!go.activeSelf)
        {
            Console.WriteLine(line + " (inactive)");
            return;
        }
        if (go.tag != "Untagged") line += " [" + go.tag + "]";
        line += " " + go.transform.position;
        // Text is read first and TextMeshPro only when there is none; text stays null when the
        // object has neither.
        string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TextMeshPro>()?.text;
        if (text != null) line += " text=\"" + text + "\"";
        // A missing Button gives null, which is not equal to false, so only a disabled button is
        // marked.
        if (go.GetComponent<Button>()?.interactable == false) line += " interactable=false";
        Rigidbody2D body = go.GetComponent<Rigidbody2D>();
        if (body != null && body.simulated && body.velocity != Vector2.zero) line += " v=" + body.velocity;
        Console.WriteLine(line);
        // Children are found by scanning every object for this parent, so they are listed in
        // Host.Objects order.
        foreach (GameObject child in Host.Objects.Where(c => c.transform.parent == go.transform)) Show(child, depth + 1);
    }
}
