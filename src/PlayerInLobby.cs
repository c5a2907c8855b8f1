/*
 * Shows one of several lobby character models for a player, chosen by index, and plays spawn and
 * leave effects on it. setPlayerModel activates only the chosen model, moves the local player to
 * that index's spawn point, then starts the spawn coroutine. setEffectOnLeave fades the matching
 * material's dissolve value and then hides the whole object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mirror;
using UnityEngine.SceneManagement;
public class PlayerInLobby : NetworkBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static PlayerInLobby instance;
    [SerializeField]
    public GameObject[] player_models;
    [SerializeField]
    Material[] player_materials;
    [SerializeField]
    GameObject[] player_canvas;
    AudioSource audio_s;
    [SerializeField]
    AudioClip spawn;

    void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        audio_s = GetComponent<AudioSource>();
    }


    public void setPlayerModel(int index)
    {
        for (int i = 0; i < player_models.Length; i++)
        {
            if (i == index) { player_models[i].SetActive(true); } else { player_models[i].SetActive(false); }
        }
        // Only the local player's copy is moved to the spawn point.
        if (isLocalPlayer)
        {
            Transform spawnPoint = LobbySpawnPointmanager.instance.getSpawnPoint(index);
            transform.position = spawnPoint.position;
            transform.rotation = spawnPoint.rotation;
        }
        StartCoroutine(run_shader_spawn(index));
    }

    public void setEffectOnLeave(int index)
    {
        StartCoroutine(run_effect_leave(index));
    }

    public IEnumerator run_effect_leave(int index)
    {
        float percent = 0f;
        float timeFactor = 2f;
        // Percent grows by twice deltaTime, so the fade takes about half a second; at percent 0.5
        // the dissolve value is 0.375.
        while (percent < 1f)
        {
            percent += Time.deltaTime * timeFactor;
            player_materials[index].SetFloat("Dissolve_value", Mathf.Lerp(0f, 0.75f, Mathf.SmoothStep(0f, 1f, percent)));
            yield return null;
        }
        gameObject.SetActive(false);
    }

    public void DisableAllModel()
    {
        foreach (GameObject i in player_models)
        {
            i.SetActive(false);
        }
    }

    IEnumerator run_shader_spawn(int index)
    {
        player_canvas[index].SetActive(false);
        // The canvas stays hidden for half a second before sound and effects start.
        yield return new WaitForSeconds(0.5f);
        player_canvas[index].SetActive(true);
        audio_s.PlayOneShot(spawn);
        SpawnEffet[] effects = player_models[index].GetComponentsInChildren<SpawnEffet>();
        foreach (SpawnEffet effect in effects)
        {
            effect.SpawnEffectRun();
            // Yielding here starts each child effect one frame after the previous one.
            yield return null;
        }
    }
}
