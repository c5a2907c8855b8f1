/*
 * Drives the lobby room screen for the local player: it shows the room ID, sends ready toggles and
 * runs a countdown that ends by moving the server to the level_2 scene, while stopCount cancels
 * that countdown and hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mirror;

public class LobbyUIToStart : MonoBehaviour
{
    public static LobbyUIToStart instance;

    private PlayerManager local;

    [SerializeField] private Text Room_id;
    [SerializeField] private Text count_down;

    [SerializeField] private GameObject background;

    [SerializeField] private Text ready;

    private void Awake() {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        local = PlayerManager.localPlayer;
        Room_id.text=local.matchID;
    }

    public void Ready(){
        local.CmdReady(local.matchID);
        // Label and colour come from local.Ready as read right after sending the command, so a
        // false value shows READY in green.
        ready.text = !local.Ready ? "READY" : "NOT READY";
        ready.GetComponentInParent<Image>().color = !local.Ready ? Color.green : Color.red;
    }

    public void startCount(){
        StartCoroutine(Count());
    }

    public void stopCount() {
        StopAllCoroutines();
        count_down.gameObject.SetActive(false);
    }

    public void ExitRoom() {
        local.ExitRoom();
    }

    IEnumerator Count(){

        count_down.gameObject.SetActive(true);

        int count = 5;

        // Counts 5 down to 0, six ticks of one second each, then shows the background and waits
        // one more second, about 7 seconds in all.
        while (count>=0)
        {
            count_down.text = count.ToString();
            count--;
            yield return new WaitForSeconds(1);
        }

        background.SetActive(true);
        yield return new WaitForSeconds(1);
        NetworkManager.singleton.ServerChangeScene("level_2");
        
    }
}
