/*
 * Shows a countdown once startCount is called, ticking once per second, and activates the portal
 * with its sound after the count drops below zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameSystemManager : MonoBehaviour //This class use to counting and spawn portal
{
    public static GameSystemManager instance;
    [SerializeField] private Text timer;
    [SerializeField] private float time;

    [SerializeField] private GameObject portal;

    void Awake(){
        instance = this;
    }

    void Start()
    {
        timer.gameObject.SetActive(false);
    }

    public void startCount(){
        timer.gameObject.SetActive(true);
        StartCoroutine(runCount());
    }

    IEnumerator runCount(){
        while(time >= 0){
            // Example: time 75 gives minute 1 and seconds 15, shown as 01:15; time 0 still shows
            // 00:00, and the loop ends one second later.
            float minute = (int) (time / 60f);
            float seconds = time % 60f;

            timer.text = minute.ToString("00") + ":" + seconds.ToString("00");
            
            time--;
            
            yield return new WaitForSeconds(1f);
        }
        portal.SetActive(true);
        portal.GetComponent<AudioSource>().Play();
    }
}
