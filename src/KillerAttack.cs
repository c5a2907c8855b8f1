/*
 * Networks the killer's attack: a command flips a synced flag, and the hook replays the swing
 * animation and knife sound wherever the killer model is active.
 */
using Mirror;
using UnityEngine;

public class KillerAttack : NetworkBehaviour
{
    [SerializeField] private Animator killer_anim;

    public static KillerAttack instance;
    [SyncVar(hook = nameof(AttackAnimHook))] public bool IsAttack;

    [SerializeField] private AudioClip knife;
    private AudioSource audio_s;

    void Start()
    {
        audio_s = GetComponent<AudioSource>();
        if(isLocalPlayer){
            // Only the local player's instance is stored, so other scripts reach the local killer.
            instance = this;
        }
    }
    
    void AttackAnimHook(bool b, bool new_attack){
        IsAttack = new_attack;
        if(killer_anim.transform.parent.gameObject.activeSelf){
            killer_anim.SetTrigger("IsAttack");
            audio_s.PlayOneShot(knife);
        }
        
    }

    public void TakeDamage(GameObject player){
        player.GetComponent<DeadSystem>().CmdTakeDead();
    }
    [Command(requiresAuthority = false)]
    public void CmdAttackAnim() {
        // Flipping rather than setting true makes the value change on every swing, so the hook
        // fires each time.
        IsAttack = !IsAttack;
        if(killer_anim.transform.parent.gameObject.activeSelf){
            killer_anim.SetTrigger("IsAttack");
            audio_s.PlayOneShot(knife);
        }
    }
}
