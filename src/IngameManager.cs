/*
 * Prepares one player object for play: other players get their role's body and a colour, while the
 * local player gets its camera, movement and, as killer, a hand and killer speeds.
 */
using UnityEngine;
using Mirror;
using UnityEngine.UI;

public class IngameManager : NetworkBehaviour
{
    public static IngameManager instance;
    [SerializeField] private GameObject Innocent;
    [SerializeField] private GameObject Killer;
    [SerializeField] private GameObject killer_hand;
    [SerializeField] private Camera cam;
    [SerializeField] private Movement movement;
    [SerializeField] private GameObject model_lobby;

    [SerializeField] private Material[] materials;
    
    [SerializeField] private GameObject [] model_mat;
    [SerializeField] private Text ui_name;

    private void Awake() {
        instance = this;
    }

    public void setUpIngame()
    {
        model_lobby.SetActive(false);
        // A remote player gets a name label only when both it and the local viewer are innocent; a
        // killer's label stays hidden and its tag becomes Killer.
        if(!isLocalPlayer){
            if(GetComponent<PlayerManager>().playerType==PlayerType.INNOCENT){
                Innocent.SetActive(true);
                if(PlayerManager.localPlayer!=null && PlayerManager.localPlayer.playerType==PlayerType.INNOCENT){
                    ui_name.text = GetComponent<PlayerManager>().player_name;
                    ui_name.gameObject.SetActive(true);
                }
            }else{
                Killer.SetActive(true);
                ui_name.gameObject.SetActive(false);
                transform.tag = "Killer";
            }

            // The player's index picks the material, so it must lie within the materials array;
            // the dissolve value is reset to 0 before each body part gets it.
            int index = GetComponent<PlayerManager>().index;
            foreach (var m in model_mat)
            {
                materials[index].SetFloat("Dissolve_value",0f);
                m.GetComponent<Renderer>().material = materials[index];
            }
        }  else {
            cam.gameObject.SetActive(true);
            movement.Ismove = true;
            if(PlayerManager.localPlayer.playerType==PlayerType.KILLER){
                killer_hand.SetActive(true);
                transform.tag = "Killer";
                movement.runningSpeed = 5.1f;
                movement.walkingSpeed = 2f;
            }
        }   
        // This runs in both branches, so every player object's movement is enabled.
        movement.enabled = true;
    }
}
