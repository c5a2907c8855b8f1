using System.Linq;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

public class StartTests
{
    // The intro plays its duration plus 1 s, then the client connects and reaches the menu.
    [Fact]
    public void ClientPlaysIntroThenReachesMenuWithLocalPlayer()
    {
        Launch();
        Do("wait 4");
        Assert.Equal("Intro", SceneManager.current);
        Do("wait 0.1", "show");
        Assert.Contains("scene Menu", output.ToString());
        var players = Object.FindObjectsOfType<PlayerManager>();
        Assert.True(Assert.Single(players).isLocalPlayer);
        Assert.Same(players[0], PlayerManager.localPlayer);
        NoErrors();
    }

    // -batchmode starts the dedicated server, which spawns the Matchmaker; with no local
    // player of its own, it still sets up the round for the clients' players.
    [Fact]
    public void BatchModeStartsServerAndSpawnsMatchmaker()
    {
        Launch("-batchmode");
        Do("wait 5");
        Assert.Contains("Server Started.", output.ToString());
        Assert.True(NetworkServer.active);
        Assert.Single(Object.FindObjectsOfType<Matchmaker>());
        Assert.Empty(Object.FindObjectsOfType<PlayerManager>());

        Do("connect B", "wait 0.1", "call B HostGame Den", "call ServerNetworkManager ServerChangeScene level_2", "wait 0.1");
        Assert.Equal("player_icon0", Get<Image>("icon").sprite.name);
        NoErrors();
    }
}
