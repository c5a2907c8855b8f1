// The start: plays the Unity player's part for the game's scripts. It loads "Intro" as Unity loads
// the first scene, then reads typed commands, one a line, until the input ends:
//   wait S | key K | hold K... S | mouse DX | type OBJECT TEXT | call OBJECT METHOD [ARG...]
//   connect NAME | show
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Host
{
    // Other clients' players, by the name they connected with.
    internal static Dictionary<string, GameObject> clients = new Dictionary<string, GameObject>();

    public static void Main(string[] args)
    {
        Launch(args);
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    public static void Launch(params string[] args)
    {
        Engine.Reset();
        NetworkServer.active = false;
        clients.Clear();
        Application.isBatchMode = args.Contains("-batchmode");
        SceneManager.builders = new Dictionary<string, Action> { ["Intro"] = Intro, ["Connecting"] = Connecting, ["Menu"] = Menu, ["Lobby"] = Lobby, ["level_2"] = Level };
        SceneManager.LoadSceneAsync("Intro");
        SceneManager.Load();
    }

    public static void Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null: break;
                case "wait": Frames(Number(w[1])); break;
                case "key": Hold(w.Skip(1), 0); break;
                case "hold": Hold(w.Skip(1).SkipLast(1), Number(w.Last())); break;
                case "mouse": Input.mouseX = Number(w[1]); Engine.Frame(); break;
                case "type": Find(w[1], typeof(InputField)).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); break;
                case "call": Call(w[1], w[2], w.Skip(3).ToArray()); break;
                case "connect": clients[w[1]] = NetworkManager.singleton.Spawn(false, w[1]); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static void Frames(float seconds)
    {
        for (int i = Math.Max(1, (int)Math.Round(seconds * 60)); i > 0; i--) Engine.Frame();
    }

    static void Hold(IEnumerable<string> keys, float seconds)
    {
        var codes = keys.Select(Enum.Parse<KeyCode>).ToList();
        Input.down.UnionWith(codes);
        Input.held.UnionWith(codes);
        Frames(seconds);
        Input.held.Clear();
    }

    // A player is found by the name it connected with (the local player as "Player"), any other
    // object by its own name: the first active one of that name that holds what is asked for.
    static GameObject Find(string name, Type holds, string method = null)
    {
        var named = clients.Where(c => c.Key == name).Select(c => c.Value);
        if (name == "Player" && PlayerManager.localPlayer != null) named = named.Append(PlayerManager.localPlayer.gameObject);
        return named.Concat(Engine.objects.Where(g => g.name == name))
            .FirstOrDefault(g => g.activeInHierarchy && !g.destroyed && g.components.Any(c => holds.IsInstanceOfType(c) && (method == null || Engine.Method(c.GetType(), method) != null)))
            ?? throw new Exception("no active " + name + " with " + (method ?? holds.Name));
    }

    // Calls METHOD on the component that has it: a button, a field's edit handler, or another
    // client's call. An ARG naming an object passes it (or its component of the parameter's type),
    // else it is parsed to the parameter's type; a missing text is empty.
    static void Call(string name, string method, string[] args)
    {
        var c = Find(name, typeof(Component), method).components.First(x => Engine.Method(x.GetType(), method) != null);
        var m = Engine.Method(c.GetType(), method);
        m.Invoke(c, m.GetParameters().Select((p, i) => Arg(i < args.Length ? args[i] : "", p.ParameterType)).ToArray());
    }

    static object Arg(string s, Type t)
    {
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s);
        if (typeof(UnityEngine.Object).IsAssignableFrom(t)) return Fit(Find(s, t == typeof(GameObject) ? typeof(Transform) : t), t);
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    // A GameObject given where a component is wanted passes its component of that type; an array
    // passes each element so.
    static object Fit(object v, Type t)
    {
        if (v is GameObject g && t != typeof(GameObject)) return g.GetComponent(t);
        if (v is Array a && t.IsArray && a.GetType() != t)
        {
            var fitted = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) fitted.SetValue(Fit(a.GetValue(i), t.GetElementType()), i);
            return fitted;
        }
        return v;
    }

    // The scene's name and what the screen holds.
    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.current);
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine("text " + t.name + ": " + t.text);
        foreach (var f in UnityEngine.Object.FindObjectsOfType<InputField>()) Console.WriteLine("field " + f.name + ": " + f.text);
        foreach (var i in UnityEngine.Object.FindObjectsOfType<Image>()) Console.WriteLine("image " + i.name + ": " + (i.sprite == null ? "blank" : i.sprite.name));
        Console.WriteLine("cursor " + Cursor.lockState + (Cursor.visible ? ", visible" : ", hidden"));
    }
}
