/*
 * Plays killer clips in an endless random sequence, picking each new clip after the previous
 * clip's length has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KIllerLoopSound : MonoBehaviour
{
    private AudioSource audio_s;
    [SerializeField] private AudioClip [] killer_sound;
    // Start is called before the first frame update
    void Start(){
        audio_s = GetComponent<AudioSource>();
        PlayRandom();
    }

    private void PlayRandom(){
        // The range is 0 to Length-1, so the array needs at least one clip.
        int index = Random.Range(0,killer_sound.Length);
         
        audio_s.clip = killer_sound[index];
        audio_s.Play();
        StartCoroutine(WaitForSound(audio_s.clip.length));
 
    }

    IEnumerator WaitForSound(float time){
        yield return new WaitForSeconds(time);
        PlayRandom();
    }
}
