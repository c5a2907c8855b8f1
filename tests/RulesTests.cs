/*
 * Checks the matchmaking rules, the ID helpers, Movement, door_system and RoomListUI on objects
 * built directly in code instead of through the menu and lobby scenes. Launch and waits are still
 * used where the checks depend on frames passing, as with key input and door motion.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The rules that the round and lobby rest on, without scenes.
public class RulesTests
{
    [Fact]
    public void MatchmakerHostsJoinsRefusesAndRemoves()
    {
        var matchmaker = new Matchmaker();
        // Six players: p[0] hosts, the loop joins p[1] up to p[maxPlayer - 1], and with five a
        // room that leaves p[5] to be refused.
        var p = Enumerable.Range(0, 6).Select(i => new PlayerManager()).ToArray();
        Assert.True(matchmaker.Hostgame("Den", "AB123", p[0]));
        // An ID already in use cannot be hosted again, even under another room name.
        Assert.False(matchmaker.Hostgame("Other", "AB123", p[1]));
        Assert.False(matchmaker.Joingame("ZZZZZ", p[1]));
        for (int i = 1; i < matchmaker.maxPlayer; i++) Assert.True(matchmaker.Joingame("AB123", p[i]));
        Assert.False(matchmaker.Joingame("AB123", p[5]));
        // p[5] hosts a second room, and StartGameSet on that match makes it refuse any join.
        Assert.True(matchmaker.Hostgame("Late", "CD456", p[5]));
        matchmaker.matches[1].StartGameSet();
        Assert.False(matchmaker.Joingame("CD456", p[4]));

        // A disconnect removes only that player and keeps the others in order; when the last
        // player of CD456 leaves, its match and ID go too, leaving only AB123.
        matchmaker.PlayerDisconnect(p[1], "AB123");
        Assert.Equal(new[] { p[0], p[2], p[3], p[4] }, matchmaker.matches[0].players);
        matchmaker.PlayerDisconnect(p[5], "CD456");
        Assert.Single(matchmaker.matches);
        Assert.Equal(new[] { "AB123" }, matchmaker.matchIDs);
    }

    [Fact]
    public void RandomMatchIDIsFiveLettersOrDigits()
    {
        // Among 200 draws at least one ID should contain a digit, so an all-letter generator would
        // fail here.
        var ids = Enumerable.Range(0, 200).Select(i => Matchmaker.GetRandomMatchID()).ToList();
        Assert.All(ids, id => Assert.Matches("^[A-Z0-9]{5}$", id));
        Assert.Contains(ids, id => id.Any(char.IsDigit));
    }

    [Fact]
    public void ToGuidIsEqualForEqualIDsOnly()
    {
        // The same string always gives the same Guid, and a one-character change gives a different
        // one.
        Assert.Equal("AB123".ToGuid(), "AB123".ToGuid());
        Assert.NotEqual("AB123".ToGuid(), "AB124".ToGuid());
    }

    [Fact]
    public void MovementMovesOnlyWhileIsmove()
    {
        Launch();
        // Holding W does nothing while Ismove is unset; once it is set, one second of W moves z by
        // walkingSpeed.
        var body = new GameObject("body");
        body.AddComponent<CharacterController>();
        var movement = body.AddComponent<Movement>();
        Do("hold W 1");
        Assert.Equal(0, body.transform.position.z);
        movement.Ismove = true;
        Do("hold W 1");
        Assert.Equal(movement.walkingSpeed, body.transform.position.z, 2);
    }

    [Fact]
    public void DoorOpensAwayFromTheSideNamedThenShuts()
    {
        Launch();
        // The door panel sits at local x 1 under door_system. ToggleDoor(true) swings it to z -1,
        // a second call shuts it at z 0, and ToggleDoor(false) swings it the other way to z 1.
        var door = new GameObject("door_system").AddComponent<door_system>();
        var panel = new GameObject("door");
        panel.transform.SetParent(door.transform);
        panel.transform.localPosition = new Vector3(1, 0, 0);
        Do("wait 0.1");
        door.ToggleDoor(true);
        Do("wait 0.1");
        Assert.Equal(-1, panel.transform.position.z, 2);
        door.ToggleDoor(true);
        Do("wait 0.1");
        Assert.Equal(0, panel.transform.position.z, 2);
        door.ToggleDoor(false);
        Do("wait 0.1");
        Assert.Equal(1, panel.transform.position.z, 2);
    }

    // A room entry shows the match's name and how many players it holds.
    [Fact]
    public void RoomEntryShowsNameAndPlayerCount()
    {
        var entry = new GameObject("room").AddComponent<RoomListUI>();
        // room_name and room_count are non-public instance fields, so they are set by reflection
        // to fresh Text components, which are returned in the same order for the checks.
        var texts = new[] { "room_name", "room_count" }.Select(f =>
        {
            var text = new GameObject(f).AddComponent<Text>();
            typeof(RoomListUI).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(entry, text);
            return text;
        }).ToArray();
        // The host plus one added player give a count of 2, shown as a bare number.
        var match = new Match("Den", "AB123", new PlayerManager());
        match.players.Add(new PlayerManager());
        entry.setRoomData(match);
        Assert.Equal("Den", texts[0].text);
        Assert.Equal("2", texts[1].text);
    }
}
