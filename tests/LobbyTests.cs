/*
 * Drives the menu and lobby end to end through Play's static helpers. Each test launches the game
 * and feeds text commands to Do: waits, typed field text, method calls on named objects, and extra
 * connected clients. It then asserts on the current scene, UI text, the local PlayerManager and
 * the Matchmaker's match list. The waits between commands give the calls time to take effect
 * before the assertions read state, and every test ends by calling NoErrors.
 */
using System.IO;
using System.Linq;
using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

// Menu and lobby, driven through the host's commands.
public class LobbyTests
{
    /// <summary>
    /// Reads the text currently in the player_name input field, so it can be compared with the
    /// local player's name and the saved preference.
    /// </summary>
    static string Field() { return Get<InputField>("player_name").text; }

    [Fact]
    public void NameIsMadeSavedReusedAndChanged()
    {
        // Deleting the prefs file first means the first launch has no saved name and must generate
        // one; the second Launch then shows whether that name was saved and reloaded rather than
        // generated again.
        File.Delete(PlayerPrefs.path);
        Launch();
        Do("wait 5");
        var first = Field();
        // A generated name is Player followed by exactly four digits, for example Player0427.
        Assert.Matches("^Player[0-9]{4}$", first);
        Launch();
        Do("wait 5");
        Assert.Equal(first, Field());
        Assert.Equal(first, PlayerManager.localPlayer.player_name);

        // Typing only changes the field; the explicit OnChangeName call is what the assertions
        // rely on, and the short wait lets the new name reach the player object, its text_name0
        // label and PlayerPrefs.
        Do("type player_name Alice", "call UIManager OnChangeName Alice", "wait 0.1");
        Assert.Equal("Alice", PlayerManager.localPlayer.player_name);
        Assert.Equal("Alice", Child(PlayerManager.localPlayer, "text_name0").GetComponent<Text>().text);
        Assert.Equal("Alice", PlayerPrefs.GetString("player_name"));

        // An empty name is not kept: the field, the player and the saved preference all receive a
        // freshly generated PlayerNNNN name instead.
        Do("type player_name", "call UIManager OnChangeName", "wait 0.1");
        var fresh = Field();
        Assert.Matches("^Player[0-9]{4}$", fresh);
        Assert.Equal(fresh, PlayerManager.localPlayer.player_name);
        Assert.Equal(fresh, PlayerPrefs.GetString("player_name"));
        NoErrors();
    }

    [Fact]
    public void CreatedRoomHasAnIDAndShowsItInTheLobby()
    {
        // Room's return value serves as the new room's ID, and the assertions tie that one ID to
        // the Lobby scene, the Room_id label, the local matchId (via ToGuid) and a match holding
        // only the local player.
        var id = Room();
        var local = PlayerManager.localPlayer;
        Assert.Matches("^[A-Z0-9]{5}$", id);
        Assert.Equal("Lobby", SceneManager.current);
        Assert.Equal(id, Get<Text>("Room_id").text);
        Assert.Equal(("Den", 0, id.ToGuid()), (local.room_name, local.index, local.GetComponent<NetworkMatch>().matchId));
        Assert.Equal(local, Assert.Single(Matchmaker.Instance.matches.Single(m => m.room_id == id).players));
        NoErrors();
    }

    [Fact]
    public void JoinTakesTheNextIndexAndRefusesUnknownAndFullRooms()
    {
        Launch();
        // G hosts a room named Elsewhere and H joins it by G's matchID; the host itself stays on
        // Menu, so the join shows only in the logged TargetJoinGame message to H.
        Do("wait 5", "connect G", "connect H", "wait 0.1", "call G HostGame Elsewhere");
        Do($"call H JoinGame {Client("G").matchID}", "wait 1");
        Assert.Equal("Menu", SceneManager.current);
        Assert.Contains("H gets TargetJoinGame(True, Elsewhere", output.ToString());
        // ZZZZZ is a well-formed five-character ID that no match uses, so joining it logs the
        // error and leaves the host on Menu.
        Do("type room_id ZZZZZ", "call UIManager JoinRoom", "wait 1");
        Assert.Contains("match ID not exist.", output.ToString());
        Assert.Equal("Menu", SceneManager.current);

        Do("type room_name Den", "call UIManager CreateRoom", "wait 1");
        var id = PlayerManager.localPlayer.matchID;
        // The creator holds index 0, so B to E take indices 1 to 4 and fill the room to five. F,
        // the sixth, is refused and keeps the default Guid as its matchId.
        foreach (var name in new[] { "B", "C", "D", "E", "F" }) Do("connect " + name, "wait 0.1", $"call {name} JoinGame {id}", "wait 0.1");
        Assert.Equal((id, 1), (Client("B").matchID, Client("B").index));
        Assert.Equal(4, Client("E").index);
        var match = Matchmaker.Instance.matches.Single(m => m.room_id == id);
        Assert.Equal(5, match.players.Count);
        Assert.DoesNotContain(Client("F"), match.players);
        Assert.Equal(default, Client("F").GetComponent<NetworkMatch>().matchId);
        // Readying the host and all four joiners makes every player ready, which is what shows
        // count_down.
        Do("call LobbyUIToStart Ready", $"call B CmdReady {id}", $"call C CmdReady {id}", $"call D CmdReady {id}", $"call E CmdReady {id}", "wait 0.1");
        Assert.True(Find("count_down").activeSelf);
        NoErrors();
    }

    // The local model for index 0 on its spawn point, canvas hidden 0.5 s, sound, dissolve.
    [Fact]
    public void LobbyShowsTheLocalModelOnItsSpawnPoint()
    {
        Launch();
        Do("wait 5", "type room_name Den", "call UIManager CreateRoom", "wait 0.1");
        var local = PlayerManager.localPlayer;
        var models = local.GetComponent<PlayerInLobby>().player_models;
        // The creator's index is 0, so of the five lobby models only the first is active, and its
        // spawn point and child names carry the 0 suffix.
        Assert.Equal(new[] { true, false, false, false, false }, models.Select(m => m.activeSelf));
        Assert.Equal(Find("SpawnPoint0").transform.position, local.transform.position);
        // The values dictionary is kept from the start so the later check sees the same material:
        // 0.75 right after creation, 0 about 1.5 s later.
        var dissolve = Child(local, "model_mesh0").GetComponent<Renderer>().material.values;
        Assert.Equal(0.75f, dissolve["Dissolve_value"]);
        Assert.False(Child(local, "player_canvas0").activeSelf);
        Do("wait 0.5");
        Assert.True(Child(local, "player_canvas0").activeSelf);
        Assert.Equal("spawn", local.GetComponent<AudioSource>().played.name);
        Do("wait 1");
        Assert.Equal(0f, dissolve["Dissolve_value"]);
        NoErrors();
    }

    // All ready, with another match beside it, and a started game refusing a join.
    [Fact]
    public void AllReadyCountsDownToTheRoundWithOneKiller()
    {
        var id = Room();
        // X hosts a separate match, so the later check that X never receives setPlayerType shows
        // that starting this room leaves the other match alone; only the host is readied here, not
        // B.
        Do("connect X", "wait 0.1", "call X HostGame Elsewhere", "connect B", "wait 0.1", $"call B JoinGame {id}", "wait 0.1", "call LobbyUIToStart Ready", "wait 0.1");
        var local = PlayerManager.localPlayer;
        Assert.True(local.Ready);
        Assert.Equal("Ready", Child(local, "text_ready0").GetComponent<Text>().text);
        // Once the local player is ready, its own button offers the reverse action, reading NOT
        // READY in red.
        Assert.Equal(("NOT READY", Color.red), (Get<Text>("ready").text, Get<Image>("ready_button").color));
        Assert.False(Find("count_down").activeSelf);

        // B's first CmdReady makes both players ready; after 2 s the countdown reads 3.
        Do($"call B CmdReady {id}", "wait 2");
        Assert.Equal("3", Get<Text>("count_down").text);
        // CmdReady toggles: B's second call unreadies B and hides the countdown, and the 5 s wait
        // shows the scene never changes once the countdown is cancelled.
        Do($"call B CmdReady {id}", "wait 0.1");
        Assert.False(Find("count_down").activeSelf);
        Do("wait 5");
        Assert.Equal("Lobby", SceneManager.current);

        // The third call readies B again; 6.1 s covers the countdown to the background screen, and
        // one more second covers the switch to level_2.
        Do($"call B CmdReady {id}", "wait 6.1");
        Assert.True(Find("background").activeSelf);
        Do("wait 1");
        Assert.Equal("level_2", SceneManager.current);
        // With two players exactly one is the killer, so B's last role message names KILLER
        // exactly when the local player is not the killer.
        var toB = output.ToString().Split('\n').Last(l => l.StartsWith("B gets setPlayerType"));
        Assert.NotEqual(local.playerType == PlayerType.KILLER, toB.Contains("KILLER"));
        Assert.DoesNotContain("X gets setPlayerType", output.ToString());

        // A join after the round has started is refused: the match keeps its two players and the
        // host stays in level_2.
        Do("connect C", "wait 0.1", $"call C JoinGame {id}", "wait 0.1");
        Assert.Equal(2, Matchmaker.Instance.matches.Single(m => m.room_id == id).players.Count);
        Assert.Equal("level_2", SceneManager.current);
        NoErrors();
    }

    [Fact]
    public void LeavingRemovesTheEmptiedMatchAndTheMenuWorksAgain()
    {
        // Room is called only for its side effect; after ExitRoom the sole player has gone, so the
        // emptied match and its ID are removed and the old player object is destroyed.
        Room();
        var left = PlayerManager.localPlayer;
        Do("call LobbyUIToStart ExitRoom", "wait 0.5");
        Assert.Equal("Menu", SceneManager.current);
        Assert.Empty(Matchmaker.Instance.matches);
        Assert.Empty(Matchmaker.Instance.matchIDs);
        Assert.True(left.gameObject.destroyed);
        // A new room created afterwards belongs to a fresh local player, showing the menu still
        // works.
        Do("type room_name Again", "call UIManager CreateRoom", "wait 1");
        Assert.Equal("Lobby", SceneManager.current);
        Assert.Equal("Again", PlayerManager.localPlayer.room_name);
        NoErrors();
    }
}
