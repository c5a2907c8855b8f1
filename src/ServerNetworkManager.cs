using UnityEngine;
using Mirror;

public class ServerNetworkManager : NetworkManager //This class extend from NetworkManager in Mirror
{
    public static ServerNetworkManager instance;
    void Start(){
        // Calls NetworkManager's own Start so its setup still runs.
        base.Start(); //initial start function
        instance = this;
    }
    public override void OnStartServer()
    {
        base.OnStartServer(); //Spawn all objects
        // Spawns the scene's network objects once the server is up.
        NetworkServer.SpawnObjects();
    }

    public override void OnServerDisconnect(NetworkConnectionToClient conn)
    {
        base.OnServerDisconnect(conn); //Call when later player disconnect from server
    }
}
