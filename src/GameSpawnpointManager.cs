/*
 * Sets up the gameplay scene for the local player. When a local player exists, it hides the scene
 * camera and moves the player to a spawn chosen by role. It then calls setUpIngame on every
 * IngameManager and builds one status panel per innocent under the status list. The singleton is
 * assigned in Awake, so other scripts can use it from their Start.
 */
using UnityEngine;

public class GameSpawnpointManager : MonoBehaviour //This script use for spawnpoint gameplay
{
    public static GameSpawnpointManager instance;
    [SerializeField] private Transform[] Innocent_point;
    [SerializeField] private Transform Killer_point;

    [SerializeField] private Transform point_hide;
    [SerializeField] private Camera cam_ingame;

    [SerializeField] private GameObject player_status_prefab;
    [SerializeField] private GameObject player_status_list;
    // Start is called before the first frame update

    void Awake(){
        instance = this;
    }
    void Start()
    {
        PlayerManager localPlayer = PlayerManager.localPlayer;
        if(localPlayer!=null){
            cam_ingame.gameObject.SetActive(false);
        }

        if(localPlayer!=null && localPlayer.playerType==PlayerType.INNOCENT){
            // Innocents spawn at Innocent_point[index], so each innocent's index must be below the
            // length of that array.
            localPlayer.StartPos(getInnocentSpawn(localPlayer.index));
        }
        if(localPlayer!=null && localPlayer.playerType==PlayerType.KILLER){
            localPlayer.StartPos(Killer_point);
        }

        IngameManager[] ingames = FindObjectsOfType<IngameManager>();
        foreach (var item in ingames)
        {
            item.setUpIngame();
        }

        PlayerManager[] players = FindObjectsOfType<PlayerManager>();
        foreach (var x in players)
        {
            if(x.playerType==PlayerType.INNOCENT){
                // Each panel keeps the innocent's index, which DeadSystem later uses to find the
                // panel to mark dead.
                GameObject status = Instantiate(player_status_prefab);
                status.GetComponent<player_status>().Setup(x.index);
                status.transform.SetParent(player_status_list.transform);
            }
        }
    }

    public Transform getInnocentSpawn(int index){
        return Innocent_point[index];
    }

    public Transform getHidePoint(){
        return point_hide;
    }


}
