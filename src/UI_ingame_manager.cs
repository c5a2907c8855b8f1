/*
 * Runs the in-game HUD for the local player. On start it locks the cursor, picks a killer or
 * innocent status icon, and after a 2 s intro shows it and starts the game count. Four outcome
 * methods (killer miss, killer win, dead, escaped) each hide the icon, swap its sprite, fade the
 * screen, then show the icon again with the end menu and a free cursor. Callers reach these
 * through the static instance. Spectator and ExitToMenu act once the end menu is open.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mirror;
using UnityEngine.SceneManagement;

public class UI_ingame_manager : MonoBehaviour
{
    public static UI_ingame_manager instance;
    [SerializeField] private Sprite killer, innocent;
    [SerializeField] private Sprite dead, escaped;
    [SerializeField] private Sprite killer_win, killer_miss;
    [SerializeField] private Color killer_color, Innocent_color, Escaped_color;
    [SerializeField] Image status;
    [SerializeField] Image background;
    [SerializeField] Image blood_overlay;
    AudioSource audio_s;
    [SerializeField] AudioClip Impact;
    [SerializeField] AudioClip dead_audio;
    [SerializeField] private GameObject fade_in, fade_in_green, end_menu, spectator, time, cam_spectattor, btn_spectator;
    /// <summary>
    /// Assigned in Awake so the instance exists before any Start in the scene runs.
    /// </summary>
    private void Awake() {
        instance = this;
    }
    void Start()
    {
        audio_s = GetComponent<AudioSource>();
        //Determinar a imagem do status do player
        if(PlayerManager.localPlayer != null && PlayerManager.localPlayer.playerType == PlayerType.INNOCENT)
        {
            status.color = Innocent_color;
            status.sprite = innocent;
        }else{
            // Every case but INNOCENT lands here, including a null localPlayer.
            status.color = killer_color;
            status.sprite = killer;
        }
        //Cursor
        Cursor.lockState = CursorLockMode.Locked;
        // The cursor stays locked and hidden during play; each end sequence frees it again.
        Cursor.visible = false;
        //Iniciar animação de transição de cena
        StartCoroutine(status_anim());
    }

    public void KillerMiss()
    {
        // The Animator is turned off and the image hidden so the new sprite and color stay unseen
        // until the coroutine shows them after the fade. KillerWin, Dead and Escaped follow the
        // same pattern.
        status.GetComponent<Animator>().enabled = false;
        status.gameObject.SetActive(false);
        status.sprite = killer_miss;
        status.color = killer_color;
        StartCoroutine(killer_miss_state());
    }

    IEnumerator killer_miss_state()
    {
        fade_in.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        status.gameObject.SetActive(true);
        end_menu.SetActive(true);
        // Only the two killer outcomes hide the spectator button; Dead and Escaped leave it as it
        // is.
        btn_spectator.SetActive(false);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void KillerWin()
    {
        status.GetComponent<Animator>().enabled = false;
        status.gameObject.SetActive(false);
        status.sprite = killer_win;
        status.color = killer_color;
        StartCoroutine(killer_win_state());
    }

    IEnumerator killer_win_state()
    {
        fade_in.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        status.gameObject.SetActive(true);
        end_menu.SetActive(true);
        btn_spectator.SetActive(false);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void Dead()
    {
        status.GetComponent<Animator>().enabled = false;
        status.gameObject.SetActive(false);
        status.sprite = dead;
        status.color = Innocent_color;
        StartCoroutine(dead_state());
    }

    IEnumerator dead_state()
    {
        // The timing adds up to about 5 s: the blood overlay appears at 0.04 s, the fade at about
        // 3.04 s, and the icon and end menu at about 5.04 s.
        audio_s.PlayOneShot(dead_audio);
        yield return new WaitForSeconds(0.04f);
        blood_overlay.gameObject.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        fade_in.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        status.gameObject.SetActive(true);
        end_menu.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void Escaped()
    {
        status.GetComponent<Animator>().enabled = false;
        status.gameObject.SetActive(false);
        status.sprite = escaped;
        status.color = Escaped_color;
        StartCoroutine(Escaped_state());
    }

    IEnumerator Escaped_state()
    {        
        // Escaping uses the green fade; the other outcomes use fade_in.
        fade_in_green.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        status.gameObject.SetActive(true);
        end_menu.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    IEnumerator status_anim()
    {
        //Aguardar para iniciar animação.
        yield return new WaitForSeconds(2.0f);
        audio_s.PlayOneShot(Impact);
        background.gameObject.SetActive(false);
        status.gameObject.SetActive(true);
        // The count starts only after the 2 s intro, at the same moment the status icon appears.
        GameSystemManager.instance.startCount();
    }

    public void Spectator()
    {
        // Hides every overlay any end sequence may have shown, whichever outcome ran, before
        // turning on the spectator view and its camera.
        blood_overlay.gameObject.SetActive(false);
        fade_in.gameObject.SetActive(false);
        end_menu.SetActive(false);
        fade_in_green.SetActive(false);
        status.gameObject.SetActive(false);
        spectator.SetActive(true);
        cam_spectattor.SetActive(true);
    }

    public void ExitToMenu()
    {
        NetworkManager.singleton.StopClient();
        SceneManager.LoadSceneAsync("Menu");
    }

}
