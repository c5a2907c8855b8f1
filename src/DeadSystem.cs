/*
 * Handles a player's death: the server command sets the synced IsDead flag, and its hook freezes
 * that player's body on every client and marks their status panel dead. On the dying player's own
 * client, the hook also hides the killer and stops audio. It then runs a timed coroutine that
 * looks at the killer's head, screams, triggers the kill animation and finally starts the camera
 * animation and death UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class DeadSystem : NetworkBehaviour //This class inherits from Networkbehavior in mirror to use many function from it.
{
    [SerializeField] private Animator anim;
    [SerializeField] private Movement movement;
    [SerializeField] public GameObject dead_scene;
    [SerializeField] public GameObject Canvas;

    [SerializeField] private Camera cam;
    [SerializeField] private GameObject killer_dead_scene;
    [SerializeField] private GameObject head_killer;
    [SerializeField] private CharacterController character_controller;
    [SyncVar(hook = nameof(IsDeadHook))] public bool IsDead;
    private AudioSource audioSource;
    [SerializeField] private AudioClip scream;

    void Start() 
    {
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Mirror passes the old and new IsDead values; only a new value of true does anything.
    /// </summary>
    void IsDeadHook(bool b, bool new_dead){
        if (new_dead){
            movement.enabled = false; //Stop Movement
            anim.enabled = false;
            character_controller.enabled = false; //Lock the player position.
            Canvas.SetActive(false); //remove player Canvas.

            //if player is localplayer that means player has condition to stop control
            if(isLocalPlayer){
                dead_scene.SetActive(true); //show the dead scene to localplayer
                audioSource.Stop();
                //find killer
                PlayerManager[] players = FindObjectsOfType<PlayerManager>();
                foreach (var x in players)
                {
                    // Only the first KILLER found is hidden; cam_spectator later searches inactive
                    // objects too, so it can find this killer and show it again.
                    if(x.playerType == PlayerType.KILLER){
                        x.gameObject.SetActive(false);
                        break;
                    }
                }
                
                StartCoroutine(dead_scene_state());
            }
            
            //Find Status panel prefab
            player_status [] player_statuses = FindObjectsOfType<player_status>();
            foreach (var i in player_statuses)
            {
                // Panels are matched by player index, the same index GameSpawnpointManager passed
                // to Setup when it built one panel per innocent.
                if(i.index_player==GetComponent<PlayerManager>().index){
                    i.setStatusDead(); //Update innocent status to dead sign
                    PlayerManager.localPlayer.WinMissSignal(); //send local player to spectator
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Runs about 0.8 seconds in all: 0.1 s before the scream, 0.2 s more before the kill trigger
    /// and 0.5 s more before the camera animation and UI.
    /// </summary>
    IEnumerator dead_scene_state(){
        //Camera will go to see killer head
        cam.transform.LookAt(head_killer.transform);
        //Delay 0.1 sec
        yield return new WaitForSeconds(0.1f);
        audioSource.PlayOneShot(scream);
        //Delay 0.2 sec
        yield return new WaitForSeconds(0.2f);
        //Killer will play kill animation
        killer_dead_scene.GetComponent<Animator>().SetTrigger("IsKill");
        //Delay 0.5 sec
        yield return new WaitForSeconds(0.5f);
        //play animation dead scene
        cam.GetComponent<Animator>().enabled = true;
        UI_ingame_manager.instance.Dead();
    }

    [Command(requiresAuthority = false)] //client can contact function through server without ownership
    public void CmdTakeDead(){
        // Setting the SyncVar on the server sends the new value to clients, where the hook repeats
        // the lock; the lines below apply the same lock to the server's copy of this player.
        IsDead = true;
        movement.enabled = false;
        anim.enabled = false;
        character_controller.enabled = false;
        Canvas.SetActive(false);
    }
}
