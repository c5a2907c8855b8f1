using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the host with the typed commands that a user types, and keeps what it prints.
static class Play
{
    public static StringWriter output;

    public static void Launch(params string[] args)
    {
        Console.SetOut(output = new StringWriter());
        PlayerManager.localPlayer = null; // a new process has none yet
        Host.Launch(args);
    }

    public static void Do(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
    }

    // Launches, waits for the menu and creates the room "Den"; returns its ID.
    public static string Room()
    {
        Launch();
        Do("wait 5", "type room_name Den", "call UIManager CreateRoom", "wait 1");
        return PlayerManager.localPlayer.matchID;
    }

    // A round of the local player ("Player") and the other clients named, each named after its
    // client, with the killer given; the others take their spawn points, and the role card and the
    // timer show: the round loads 7 s after the last ready, the card 2 s later.
    public static void Round(string killer, params string[] others)
    {
        var id = Room();
        foreach (var o in others) Do("connect " + o, "wait 0.1", $"call {o} JoinGame {id}", $"call {o} setName {o}");
        Do("wait 0.1", "call LobbyUIToStart Ready");
        foreach (var o in others) Do($"call {o} CmdReady {id}");
        foreach (var p in others.Append("Player")) Do($"call {p} CmdChangeType " + (p == killer ? "KILLER" : "INNOCENT"));
        Do("wait 8");
        for (int i = 0; i < others.Length; i++) Do($"call {others[i]} StartPos " + (others[i] == killer ? "Killer_point" : "Innocent_point" + (i + 1)));
        Do("wait 1.1");
    }

    public static GameObject Find(string name)
    {
        return Engine.objects.Last(g => g.name == name);
    }

    public static GameObject Child(Component root, string name)
    {
        return root.gameObject.Tree().First(g => g.name == name);
    }

    public static T Get<T>(string name) where T : Component
    {
        return Find(name).GetComponent<T>();
    }

    public static PlayerManager Client(string name)
    {
        return Host.clients[name].GetComponent<PlayerManager>();
    }

    // No script failed on the way.
    public static void NoErrors()
    {
        Assert.DoesNotContain("Exception", output.ToString());
        Assert.DoesNotContain("error:", output.ToString());
    }
}
