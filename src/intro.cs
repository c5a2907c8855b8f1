/*
 * Waits for the intro timeline's full duration plus one extra second, then loads the Connecting
 * scene asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class intro : MonoBehaviour
{

    private PlayableDirector playable;

    // Start is called before the first frame update
    void Start()
    {
        playable = GetComponent<PlayableDirector>();
        StartCoroutine(run());
    }

    IEnumerator run() {
        // The duration is a double, so it is cast to float for WaitForSeconds.
        yield return new WaitForSeconds((float) playable.duration+1f);
        SceneManager.LoadSceneAsync("Connecting");
    }
}
