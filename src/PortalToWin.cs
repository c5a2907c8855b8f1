/*
 * When a Player-tagged collider enters, asks that player's PlayerManager through its command to
 * switch to winning, then plays the warp clip.
 */
using UnityEngine;

public class PortalToWin : MonoBehaviour
{

    private AudioSource audio_s;

    [SerializeField] private AudioClip warp;
    // Start is called before the first frame update
    void Start()
    {
        audio_s = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider other) {

        if(other.transform.CompareTag("Player")) {
     
            other.GetComponent<PlayerManager>().CmdChangeToWin();
            
            audio_s.clip = warp;
            audio_s.Play();
        }
    }
}
