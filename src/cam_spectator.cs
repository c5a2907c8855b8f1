/*
 * Spectator camera for a dead player: it lists the innocents other than the local player, smoothly
 * follows one of them and shows that player's name. The left and right buttons cycle through the
 * list with wraparound, and on start it also hides the local player's dead scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class cam_spectator : MonoBehaviour
{
    public List<PlayerManager> players;
    Transform target;
    public Vector3 offset;

    public Text player_name;
    int index;

    // Start is called before the first frame update
    void Start()
    {
        //list up all players

        PlayerManager[] playerList = FindObjectsOfType<PlayerManager>();
        foreach (var item in playerList)
        {
            if(item.playerType==PlayerType.INNOCENT && !item.isLocalPlayer){
                players.Add(item);
            }
        }
        if(players.Count > 0){
            // index starts at 0, so the first innocent found is the first one followed.
            target = players[index].transform;
            player_name.text = players[index].player_name;
        }
 
        PlayerManager.localPlayer.GetComponent<DeadSystem>().dead_scene.SetActive(false);

        //show the killer again, the dead scene hid it so it is looked for among inactive players too

        foreach (PlayerManager item in FindObjectsOfType(typeof(PlayerManager), true))
        {
            if(item.playerType==PlayerType.KILLER){
                item.gameObject.SetActive(true);
                break;
            }
        }
        
        
    }

    public void ChangeLeft(){
        if(players.Count == 0) return;
        // With three players, going left from 0 wraps to 2 and going right from 2 wraps to 0; the
        // shown name follows in LateUpdate.
        index--;
        if(index < 0){
            index = players.Count - 1;
        }
        target = players[index].transform;
    }

    public void ChangeRight(){
        if(players.Count == 0) return;
        index++;
        if(index >= players.Count){
            index = 0;
        }
        target = players[index].transform;
    }

    void LateUpdate()
    {
        //Smoothly follow the target

        if (target != null)
        {
            // A lerp factor of 5 × deltaTime covers about 8% of the remaining distance per frame
            // at 60 fps, so the camera eases toward the target rather than snapping.
            transform.position = Vector3.Lerp(transform.position, target.position + offset, 5 * Time.deltaTime);
            
            player_name.text = players[index].player_name;

        }else{
            player_name.text = "NO PLAYER";
        }
    }
}
