/*
 * Per-player networked component that holds a player's match ID, room name, display name, index,
 * ready flag, role and escape flag as synced values, and drives hosting, joining, readiness, role
 * assignment and leaving a match. Client-side entry points (HostGame, JoinGame, StartPos,
 * ExitRoom) send Commands. The server updates Matchmaker and the synced fields, then answers the
 * owning client through TargetRpcs that load the Lobby scene and report to UIManager. SyncVar
 * hooks copy changes into name and ready labels, and into in-game effects, on every client. The
 * static localPlayer is assigned only on the owning client in Start, and other clients' hooks call
 * through it.
 */
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Mirror;
using UnityEngine.Events;
using UnityEngine;

public class PlayerManager : NetworkBehaviour
{
	/// <summary>
	/// Null until Start runs on the owning client; IsWinHook dereferences it on every client.
	/// </summary>
	public static PlayerManager localPlayer;

    [SyncVar]public string matchID;
    [SyncVar]public string room_name;
    [SyncVar(hook = nameof(setNameHook))]public string player_name;
    [SyncVar]public int index;
    [SyncVar]public bool Ingame;
    [SyncVar(hook = nameof(IsWinHook))]public bool Iswin;
    [SyncVar(hook =nameof(ReadyHook))]public bool Ready;
    [SyncVar(hook =nameof(PlayerTypeHook))]public PlayerType playerType;

    NetworkMatch networkMatch;

    [SerializeField]private Text[] text_names;
    [SerializeField]private Text[] text_ready;

    private void Awake(){
        // Keeps the object, its synced state and localPlayer alive across the Lobby scene load
        // that hosting and joining trigger.
        DontDestroyOnLoad(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (isLocalPlayer){
            localPlayer = this;
            // The name is read from PlayerPrefs and sent to the server, which stores it in the
            // SyncVar so other clients receive it through setNameHook.
            player_name = PlayerPrefs.GetString("player_name");
            foreach(Text x in text_names){
                x.text = player_name;
            }
            CmdsetName(player_name);
        }else{
            // A remote player gets its lobby model only once it belongs to a match; with an empty
            // matchID no model is set.
            if(matchID!=string.Empty){
                SpawnPlayer();
                foreach(Text x in text_names){
                x.text = player_name;
                }
            }
        }
        networkMatch=GetComponent<NetworkMatch>();
    }

    /// <summary>
    /// Acts only when Iswin turns true. It marks the status entry whose index_player equals this
    /// player's index as escaped. The owning client then stops movement and shows the escape
    /// screen, while other clients play the leave effect and disable this character's controller.
    /// </summary>
    void IsWinHook(bool b,bool new_win){
        if(new_win){
            foreach (player_status x in FindObjectsOfType<player_status>())
            {
                if (x.index_player == index)
                {
                    x.setStatusEscape();
		            // Goes through localPlayer rather than this, so the killer's client
		            // re-evaluates the outcome whenever any player escapes.
		            localPlayer.WinMissSignal();
                    break;
                }
            }
            if (isLocalPlayer)
            {
                GetComponent<Movement>().Ismove = false;
                UI_ingame_manager.instance.Escaped();
            }
            else
            {
                GetComponent<PlayerInLobby>().setEffectOnLeave(index);
                GetComponent<CharacterController>().enabled = false;
            }
            
        }
    }

    void setNameHook(string b,string new_name){
        player_name = new_name;
        foreach(Text x in text_names){
            x.text = new_name;
        }
    }

    public void setName(string name){
        player_name = name;
        foreach(Text x in text_names){
            x.text = name;
        }
        CmdsetName(name);
    }
    [Command]
    void CmdsetName(string name){
        player_name = name;
        foreach(Text x in text_names){
            x.text = name;
        }
    }

    public void HostGame(string room_name)
    {
        // The match ID is generated on the client and sent with the room name; the server asks
        // Matchmaker to register both.
        CmdHostGame(room_name,Matchmaker.GetRandomMatchID());
    }

    [Command]
    void CmdHostGame(string _room_name,string _matchID){
        matchID = _matchID;
        room_name = _room_name;
        if(Matchmaker.Instance.Hostgame(_room_name,_matchID,this)){
            print("hosted.");
            // ToGuid turns the string match ID into the Guid that NetworkMatch stores.
            networkMatch.matchId = _matchID.ToGuid();
            networkMatch.name = _room_name;
            TargetHostGame(true,_room_name,_matchID);
        }else{
            print("hosted failed.");
            TargetHostGame(false,_room_name,_matchID);
        }
    }

    [TargetRpc]
    void TargetHostGame(bool success,string _room_name,string _matchID){
        if(success){
            room_name = _room_name;
            matchID = _matchID;
            // The host always takes index 0; joiners take the player count at the time they join.
            index = 0;
            print("MatchID : "+_matchID+" == "+matchID);
            SceneManager.LoadSceneAsync("Lobby");
        }

        UIManager.instance.HostSuccess(success);
    }
    public void JoinGame(string room_id){
        CmdJoinGame(room_id);
    }

    [Command]
    void CmdJoinGame(string _matchID){
        // The room is looked up before joining, so index equals the number of players already
        // present: with two in the match, the joiner gets 2. If no room matches, room_name and
        // index keep their previous values.
        foreach(Match x in Matchmaker.Instance.matches){
            if(x.room_id == _matchID){
                room_name = x.room_name;
                index = x.players.Count;
                break;
            }
        }
        
        if(Matchmaker.Instance.Joingame(_matchID,this)){
            print("Joined.");
            matchID = _matchID;
            networkMatch.matchId = _matchID.ToGuid();
        
            networkMatch.name = room_name;
            TargetJoinGame(true,room_name,_matchID,index);
        }else{
            print("Join failed.");
            TargetJoinGame(false,room_name,_matchID,index);
        }
    }

    [TargetRpc]
    void TargetJoinGame(bool success,string _room_name,string _matchID,int _index){
        if (success)
        {
            room_name = _room_name;
            matchID = _matchID;
            index = _index;
            print("MatchID : "+_matchID+" == "+matchID);
            SceneManager.LoadSceneAsync("Lobby");
        }
        UIManager.instance.JoinSuccess(success);
    }

    public void SpawnPlayer()
    {
        GetComponent<PlayerInLobby>().setPlayerModel(index);
    }

    /// <summary>
    /// Moves to the spawn point, then tells the server this player is in game, which closes the
    /// match to new players.
    /// </summary>
    public void StartPos(Transform start){
        transform.position = start.position;
        transform.rotation = start.rotation;
        CmdSetIngame();
    }

    [Command]void CmdSetIngame(){
        Ingame = true;
        foreach(Match x in Matchmaker.Instance.matches){
            if(x.room_id == matchID){
                x.StartGameSet(); //the round has begun, so the match takes no one else
            }
        }
    }

    /// <summary>
    /// Toggles this player's Ready flag. It then checks every PlayerManager with the given matchID
    /// and starts the countdown on all clients if all are ready, otherwise stops it. Roles are
    /// re-rolled on every toggle, not only when everyone is ready.
    /// </summary>
    [Command]
    public void CmdReady(string _matchID)
    {
        Ready = !Ready;

        foreach (Text v in text_ready)
        {
            if (Ready)
            {
                v.text = "Ready";
                v.color = Color.green;
            }
            else
            {
                v.text = "Not Ready";
                v.color = Color.red;
            }
        
        }

        PlayerManager[] players = Array.FindAll(GameObject.FindObjectsOfType<PlayerManager>(), x => x.matchID == _matchID);
        bool allready = true;
        foreach (PlayerManager x in players)
        {
            if (x.matchID == _matchID && x.Ready == false)
            {
                allready = false;
                break;
            }
        }
        if (allready)
        {
            RpcstartCount();
        }
        else
        {
            RpcstopCount();
        }

        //ChoosePlayerType
        int randPN = UnityEngine.Random.Range(0, players.Length);
        for (int i = 0; i < players.Length; i++)
        {
            if (i == randPN)
            {
                // setPlayerType is a TargetRpc, so each owning client receives its own role and
                // sends it back through CmdChangeType.
                players[i].setPlayerType(PlayerType.KILLER);
            }
            else
            {
                players[i].setPlayerType(PlayerType.INNOCENT);
            }
        }
    }

    void ReadyHook(bool b,bool new_ready){
        foreach (Text v in text_ready)
        {
            if (new_ready)
            {
                v.text = "Ready";
                v.color = Color.green;
            }
            else
            {
                v.text = "Not Ready";
                v.color = Color.red;
            }

        }
    }
    void PlayerTypeHook(PlayerType b, PlayerType new_type) {
        playerType = new_type;
    }

    [ClientRpc]
    void RpcstartCount(){
        LobbyUIToStart.instance.startCount();
    }

    [ClientRpc]
    void RpcstopCount()
    {
        LobbyUIToStart.instance.stopCount();
    }

    [TargetRpc]
    void setPlayerType(PlayerType type) {
        playerType = type;
        CmdChangeType(type);
    }


    [Command]
    void CmdChangeType(PlayerType type) {
        playerType = type;
    }
    /// <summary>
    /// With requiresAuthority false, any client may mark any player as escaped.
    /// </summary>
    [Command(requiresAuthority = false)]
    public void CmdChangeToWin() {
        Iswin = true;
    }

    /// <summary>
    /// Only the killer's own client evaluates the outcome, counting innocents who escaped and
    /// innocents who are dead; players.Length includes the killer, hence the -1. Example with one
    /// killer and three innocents: 1 escaped and 2 dead gives 3 == 3 with winCnt above 0, so
    /// KillerMiss; 3 dead gives KillerWin. The two checks are independent.
    /// </summary>
    public void WinMissSignal() {
        if (isLocalPlayer && playerType == PlayerType.KILLER) {
            PlayerManager[] players = FindObjectsOfType<PlayerManager>();
            int winCnt = 0;
            int deadCnt = 0;
            foreach (PlayerManager p in players)
            {
                if (p.playerType == PlayerType.INNOCENT)
                {
                    if (p.Iswin)
                    {
                        winCnt++;
                    }
                    if (p.GetComponent<DeadSystem>().IsDead)
                    {
                        deadCnt++;
                    }

                }
            }
            if (winCnt + deadCnt == players.Length -1&&winCnt!=0)
            {
                UI_ingame_manager.instance.KillerMiss();
            }
            

            if (deadCnt == players.Length - 1)
            {
                UI_ingame_manager.instance.KillerWin();
            }
        }
    }

    public void ExitRoom()
    {
        // The command is sent before the client stops, so the server can still remove this player
        // from its match.
        CmdExitRoom();
        NetworkManager.singleton.StopClient();
        SceneManager.LoadSceneAsync("Menu");
    }
    [Command]
    void CmdExitRoom() {
        Disconnect();
    }

    void Disconnect(){
        // Matchmaker removes this player from the match named by the current matchID.
        Matchmaker.Instance.PlayerDisconnect(this,matchID);
    }
}
