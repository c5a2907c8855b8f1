/*
 * Holds one lobby room: its name, its ID, the players in it and whether its game has started.
 * ToGuid turns a match ID string into a Guid built from the string's MD5 hash.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Mirror;

public static class MatchExtension{
    // This function using for Generate Hash Code for compare match ID.
    public static Guid ToGuid(this string id){
        System.Security.Cryptography.MD5 provider = System.Security.Cryptography.MD5.Create();
        byte[] inputBytes = System.Text.Encoding.Default.GetBytes(id);
        byte[] hashBytes = provider.ComputeHash(inputBytes);
        // MD5 always yields 16 bytes, the length the Guid byte-array constructor takes, so equal
        // ID strings give equal Guids.
        return new Guid(hashBytes);
    }
}

[System.Serializable]
public class Match : NetworkBehaviour
{
    public string room_name;
    public string room_id;

    // This class use for store data when match will start, this data get from class [Matchmaker]

    // List for all player in the match.
    public List<PlayerManager> players = new List<PlayerManager>();
    public bool started_game;

    public Match(string room_name, string room_id, PlayerManager player){
        this.room_name = room_name;
        this.room_id = room_id;
        // The creating player is always the first entry in players.
        players.Add(player);
    }

    public Match(){
    }

    public void StartGameSet(){
        started_game = true;
    }
}
