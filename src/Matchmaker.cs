/*
 * Keeps the server's list of lobby matches alongside a matching list of their IDs. Hostgame adds a
 * match only if its ID is new, and Joingame adds a player to an existing match that is neither
 * full nor started. PlayerDisconnect removes a player and drops the match and its ID once the
 * match is empty. Both lists are Mirror SyncLists, and the object survives scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class Matchmaker : NetworkBehaviour
{
    public static Matchmaker Instance;
    public int maxPlayer = 5;

    // List for collect all match in the server
    public readonly SyncList<Match> matches = new SyncList<Match>();

    // List for collect all match's ID in the server
    public readonly SyncList<string> matchIDs = new SyncList<string>();

    void Awake(){
        // Keeps this object, and with it the match lists, alive across scene changes such as the
        // move to level_2.
        DontDestroyOnLoad(this);
    }
    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
    }

    // This function use for create match in the server, then return boolean
    public bool Hostgame(string _room_name, string _matchID, PlayerManager p){
        if(!matchIDs.Contains(_matchID)){
            matchIDs.Add(_matchID);

            Match match = new Match(_room_name,_matchID,p);

            matches.Add(match);
            print("match Genarated.");
            return true;
        }else{
            print("match ID already exists.");
            return false;
        }
    }

    // This function use for players, to join in to the match.
    public bool Joingame(string _matchID, PlayerManager p){
        // matchIDs is used only for the existence check; the match itself is then found by
        // scanning matches for the same room_id.
        if(matchIDs.Contains(_matchID)){
            foreach (var m in matches)
            {
                if(m.room_id == _matchID){
                    // A room counts as full when it holds exactly maxPlayer players, five by
                    // default; a started game also refuses new players.
                    if(m.players.Count==maxPlayer){
                        return false;
                    }
                    if(m.started_game){
                        return false;
                    }
                    m.players.Add(p);
                    break;
                }
            }
            print("Joined the match.");
            return true;
        }else{
            print("match ID not exist.");
            return false;
        }
    }

    // This function use for create unique ID and use for this match.
    public static string GetRandomMatchID(){
        string id = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            // Each of the five characters comes from 36 values: 0 to 25 become letters A to Z by
            // adding 65, and 26 to 35 become digits 0 to 9, so 3 gives D and 30 gives 4.
            int random = UnityEngine.Random.Range(0,36);
            if(random < 26){
                id+= (char)(random + 65);
            }else{
                id+= (random - 26).ToString();
            }
        }
        return id;
    }

    // This function is use for disconnect player from match and if matc is 0 would be destroyed
    public void PlayerDisconnect(PlayerManager player, string _matchID){
        for (int i = 0; i < matches.Count; i++)
        {
            if(matches[i].room_id == _matchID){
                int playerIndex = matches[i].players.IndexOf(player);
                if(playerIndex >= 0 && matches[i].players.Count > playerIndex){
                    matches[i].players.RemoveAt(playerIndex);
                }
                if(matches[i].players.Count == 0){
                    matches.RemoveAt(i);
                    matchIDs.Remove(_matchID);
                }
            }
            
            
        }
    }
}
