/*
 * Turns the killer's left click into a swing and, while a swing is armed, passes the first
 * Player-tagged collider it touches to KillerAttack as a hit.
 */
using Mirror;
using UnityEngine;

public class EnableDamage : NetworkBehaviour
{
    public bool IsTakeDamage;
    private Animator hand_killer;
    [SerializeField] private Movement movement;

    private AudioSource audio_s;
 
    void Start()
    {
        hand_killer = GetComponent<Animator>();
        audio_s = GetComponent<AudioSource>();
    }

    public void Take(){
        // Arms the hit, plays the swing sound and toggles the networked attack state so other
        // players see the swing.
        IsTakeDamage = true;
        audio_s.Play();
        KillerAttack.instance.CmdAttackAnim();
    }

    public void NotTake(){
        IsTakeDamage = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0) 
        && PlayerManager.localPlayer.playerType == PlayerType.KILLER 
        && movement.Ismove){
            
            hand_killer.SetTrigger("IsAttack");
        }
    }

    void OnTriggerEnter(Collider other) {
        if(IsTakeDamage){
            if(other.CompareTag("Player")){
                KillerAttack.instance.TakeDamage(other.gameObject);
                // Disarming here limits each armed swing to one player.
                IsTakeDamage = false;
            }
        }
    }
}
