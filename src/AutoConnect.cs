using Mirror;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs once when the scene starts. A headless build started with -batchmode becomes the server,
/// and a normal windowed build becomes a client.
/// </summary>
public class AutoConnect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        //Check if the Unity App is running in server mode or client mode.

        if(!Application.isBatchMode){
            
            //When game is in client mode, it start the client

            print("Client Connected.");
            NetworkManager.singleton.StartClient();
            
        } else {
            print("Server Started.");
            NetworkManager.singleton.StartServer();
        }
        
    }
}
