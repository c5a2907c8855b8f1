/*
 * Plays whole rounds through Play's Round helper and text commands, then asserts on positions,
 * status cards, child objects, sounds and animator triggers of the local player and other clients.
 * In every Round call the first argument names the client the assertions treat as the killer, and
 * the rest name the other connected clients. Other clients act only through calls on their
 * objects, while the local player is moved with held keys and mouse commands. The small helpers
 * below read the status card and rows that several tests share.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The round, driven through the host's commands; other clients' moves are their calls.
public class RoundTests
{
    static PlayerManager Local { get { return PlayerManager.localPlayer; } }
    /// <summary>
    /// activeInHierarchy, unlike activeSelf, is false when any parent is inactive, so Shown means
    /// the object is actually visible.
    /// </summary>
    static bool Shown(string name) { return Find(name).activeInHierarchy; }
    static GameObject Status() { return Child(Find("UI_ingame_manager").transform, "status"); }
    /// <summary>
    /// The status card is identified by its sprite's name, such as innocent, killer, killer_win,
    /// dead, escaped or killer_miss.
    /// </summary>
    static string Card() { return Status().GetComponent<Image>().sprite.name; }
    /// <summary>
    /// The status child of player_status_list, whose activation and sprite report a kill or an
    /// escape.
    /// </summary>
    static GameObject Row() { return Child(Find("player_status_list").transform, "status"); }

    [Fact]
    public void RoundStartsWithRolesModelsLabelsAndCard()
    {
        // C is the killer, so the local player and B are innocents: the local player stands on
        // Innocent_point0 with the innocent card, B shows its Innocent model and name label
        // instead of its lobby model, and C carries the Killer tag.
        Round("C", "B", "C");
        Assert.Equal(Find("Innocent_point0").transform.position, Local.transform.position);
        Assert.True(Status().activeSelf);
        Assert.Equal("innocent", Card());
        Assert.True(Child(Client("B"), "Innocent").activeSelf);
        Assert.False(Child(Client("B"), "model_lobby").activeSelf);
        Assert.Equal("B", Child(Client("B"), "ui_name").GetComponent<Text>().text);
        Assert.True(Child(Client("C"), "Killer").activeSelf);
        Assert.Equal("Killer", Client("C").tag);
        // Only the innocents are listed, local player first, so the killer C has no row.
        Assert.Equal(new[] { Local.player_name, "B" }, Find("player_status_list").GetComponentsInChildren<player_status>().Select(s => Child(s, "player_name").GetComponent<Text>().text));
        Assert.Equal((CursorLockMode.Locked, false), (Cursor.lockState, Cursor.visible));
        NoErrors();
    }

    [Fact]
    public void TimerCountsDownThenThePortalOpens()
    {
        Round("B", "B");
        // The timer reads mm:ss from 01:00; it reaches 00:00 after 60 s, but the portal's sound
        // plays only a second later.
        Assert.Equal("01:00", Get<Text>("timer").text);
        Do("wait 1");
        Assert.Equal("00:59", Get<Text>("timer").text);
        Do("wait 59");
        Assert.Equal("00:00", Get<Text>("timer").text);
        Assert.False(Shown("portal"));
        Do("wait 1");
        Assert.Equal("portal", Get<AudioSource>("portal").played.name);
        NoErrors();
    }

    [Fact]
    public void LocalPlayerWalksRunsAndTurns()
    {
        Round("B", "B");
        var start = Local.transform.position;
        // One second of W moves z by 3, a second of running with LeftShift adds 6 more to reach 9,
        // and after the mouse move a second of D brings z back down to 6.
        Do("hold W 1");
        Assert.Equal(start.z + 3, Local.transform.position.z, 2);
        Do("hold W LeftShift 1");
        Assert.Equal(start.z + 9, Local.transform.position.z, 2);
        Do("mouse 45", "hold D 1");
        Assert.Equal(start.z + 6, Local.transform.position.z, 2);
        NoErrors();
    }

    [Fact]
    public void DoorOpensAwayFromThePlayerFromEitherSideAndShuts()
    {
        Round("B", "B");
        var panel = Find("door").transform;
        // The closed panel sits at z 3; a press from the first side swings it past 3.4 and a
        // second press shuts it. After walking 2 s and turning, the same key swings it below 2.6,
        // away from the player's new side.
        Do("call B StartPos Innocent_point0", "key F", "wait 0.1");
        Assert.True(panel.position.z > 3.4f);
        Do("key F", "wait 0.1");
        Assert.Equal(3, panel.position.z, 2);
        Do("hold W 2", "mouse 90", "key F", "wait 0.1");
        Assert.True(panel.position.z < 2.6f);
        NoErrors();
    }

    // A touch without a swing kills nobody, a swing that touches kills; KillerWin.
    [Fact]
    public void KillersSwingThatTouchesAnInnocentKillsIt()
    {
        Round("Player", "B");
        var hand = Child(Local, "killer_hand");
        var movement = Local.GetComponent<Movement>();
        // As the killer, the local player starts on Killer_point with the killer card and a
        // visible killer_hand, walking at 2 and running at 5.1.
        Assert.Equal((Find("Killer_point").transform.position, "killer", true), (Local.transform.position, Card(), hand.activeSelf));
        Assert.Equal((2f, 5.1f, "Killer"), (movement.walkingSpeed, movement.runningSpeed, Local.tag));
        Do("hold W 1.5", "hold S 1.5");
        Assert.False(Client("B").GetComponent<DeadSystem>().IsDead);
        Do("hold W 0.6", "hold W Mouse0 0.5", "wait 0.1");
        Assert.Equal("swing", hand.GetComponent<AudioSource>().played.name);
        Assert.True(Client("B").GetComponent<DeadSystem>().IsDead);
        // The kill shows the status row at once; with the only innocent dead the round ends as a
        // killer win, and the end menu has no spectator button.
        Assert.True(Row().activeSelf);
        Do("wait 3");
        Assert.Equal(("killer_win", true, false), (Card(), Shown("end_menu"), Find("btn_spectator").activeSelf));
        NoErrors();
    }

    [Fact]
    public void VictimSeesTheDeadSceneThenTheDeadScreen()
    {
        Round("B", "B");
        // B, the killer, plays its IsAttack trigger and knife sound; then the local player dies
        // through its own CmdTakeDead.
        Do("call B CmdAttackAnim", "wait 0.1");
        Assert.Equal("IsAttack", Child(Client("B"), "killer_anim").GetComponent<Animator>().trigger);
        Assert.Equal("knife", Client("B").GetComponent<AudioSource>().played.name);
        Do("call Player CmdTakeDead", "wait 0.1");
        // Death disables Movement and the CharacterController and hides the killer at once; about
        // 0.9 s later come the scream, the IsKill trigger and the blood overlay, and 5 s after
        // that the dead card with a spectator button.
        Assert.True(Child(Local, "dead_scene").activeSelf);
        Assert.False(Client("B").gameObject.activeSelf);
        Assert.False(Local.GetComponent<Movement>().enabled || Local.GetComponent<CharacterController>().enabled);
        Do("wait 0.9");
        Assert.Equal("scream", Local.GetComponent<AudioSource>().played.name);
        Assert.Equal("IsKill", Child(Local, "killer_dead_scene").GetComponent<Animator>().trigger);
        Assert.True(Shown("blood_overlay"));
        Do("wait 5");
        Assert.Equal(("dead", true, true), (Card(), Shown("end_menu"), Shown("btn_spectator")));
        NoErrors();
    }

    [Fact]
    public void InnocentEscapesThroughTheOpenPortal()
    {
        Round("B", "B");
        // 61 s lets the portal open, and backing away from the spawn point for 1.5 s reaches it,
        // which marks the local player as the winner and plays warp.
        Do("wait 61", "hold S 1.5", "wait 0.1");
        Assert.True(Local.Iswin);
        Assert.Equal("warp", Get<AudioSource>("portal").played.name);
        Assert.Equal("escape", Row().GetComponent<Image>().sprite.name);
        Do("wait 3");
        Assert.Equal(("escaped", true), (Card(), Shown("end_menu")));
        NoErrors();
    }

    [Fact]
    public void KillerMissesOnceEveryInnocentIsOutAndOneEscaped()
    {
        Round("Player", "B");
        // StartPos places B straight on PortalSpawn to escape; 0.6 s later B's object is hidden,
        // and the killer, left with no innocent inside, gets the killer_miss card.
        Do("wait 61", "call B StartPos PortalSpawn", "wait 0.1");
        Assert.True(Client("B").Iswin);
        Do("wait 0.6");
        Assert.False(Client("B").gameObject.activeSelf);
        Do("wait 3");
        Assert.Equal(("killer_miss", true, false), (Card(), Shown("end_menu"), Find("btn_spectator").activeSelf));
        NoErrors();
    }

    [Fact]
    public void SpectatorCyclesOtherInnocentsAndShowsTheKillerAgain()
    {
        Round("D", "B", "C", "D");
        // The local player dies, waits out the end menu, then opens spectator mode, which shows
        // the killer D again.
        Do("call Player CmdTakeDead", "wait 6", "call UI_ingame_manager Spectator", "wait 0.1");
        Assert.True(Shown("cam_spectattor"));
        Assert.True(Client("D").gameObject.activeSelf);
        var label = Find("cam_spectattor").GetComponent<cam_spectator>().player_name;
        Assert.Equal("B", label.text);
        // Select is lazy, so each Do runs only when Assert.Equal enumerates seen, in order; the
        // camera cycles only the living innocents B and C, wrapping both ways.
        var seen = new[] { "ChangeRight", "ChangeRight", "ChangeLeft" }.Select(m =>
        {
            Do("call cam_spectattor " + m, "wait 0.1");
            return label.text;
        });
        Assert.Equal(new[] { "C", "B", "C" }, seen);

        // A round with only the killer B and the local player leaves no one to watch, so the label
        // reads NO PLAYER.
        Round("B", "B");
        Do("call Player CmdTakeDead", "wait 6", "call UI_ingame_manager Spectator", "wait 0.1");
        Assert.Equal("NO PLAYER", Find("cam_spectattor").GetComponent<cam_spectator>().player_name.text);
        NoErrors();
    }

    [Fact]
    public void ExitToMenuLeavesAMenuThatCreatesRoomsAgain()
    {
        Round("B", "B");
        // Leaving mid-round returns to Menu, and a room created afterwards still reaches Lobby
        // under its new name.
        Do("call UI_ingame_manager ExitToMenu", "wait 0.5");
        Assert.Equal("Menu", UnityEngine.SceneManagement.SceneManager.current);
        Do("type room_name Again", "call UIManager CreateRoom", "wait 1");
        Assert.Equal(("Lobby", "Again"), (UnityEngine.SceneManagement.SceneManager.current, Local.room_name));
        NoErrors();
    }

    // The killer's loop sound moves on, Background survives, labels face the camera.
    [Fact]
    public void AmbienceKeepsPlayingAndLabelsFaceTheCamera()
    {
        Round("C", "B", "C");
        // Clearing the clip by hand shows that the killer's loop picks a new killer_sound clip
        // within 3 s rather than staying silent.
        var loop = Child(Client("C"), "Killer").GetComponent<AudioSource>();
        Assert.StartsWith("killer_sound", loop.clip.name);
        loop.clip = null;
        Do("wait 3");
        Assert.StartsWith("killer_sound", loop.clip.name);
        Assert.True(Shown("Background"));
        // After the camera turns, B's name label faces the same way as Camera.main.
        Do("mouse 30", "wait 0.1");
        Assert.Equal(Camera.main.transform.forward, Child(Client("B"), "ui_name").transform.forward);
        NoErrors();
    }
}
