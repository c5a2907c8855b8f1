/*
 * Holds lobby spawn points and publishes itself before asking the local player to spawn;
 * getSpawnPoint needs an index inside the array.
 */
using UnityEngine;

public class LobbySpawnPointmanager : MonoBehaviour
{
    public static LobbySpawnPointmanager instance;
    [SerializeField][Header("Spawnpint")] private Transform[] SpawnPoint;
    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        PlayerManager.localPlayer.SpawnPlayer();
    }

    public Transform getSpawnPoint(int index){
        return SpawnPoint[index];
    }
}
