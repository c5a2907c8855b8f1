/*
 * Fills one player's entry in a status panel. Setup looks up a player by index and copies its icon
 * and name. The two setters then show a dead or escaped badge.
 */
using UnityEngine;
using UnityEngine.UI;

public class player_status : MonoBehaviour
{
    [SerializeField] private Sprite dead, escape;
     [SerializeField]  private Sprite[] player_icon;
     [SerializeField] Image icon, status;
     [SerializeField] Text player_name;
    public int index_player;
    public void Setup(int index)
    {
        PlayerManager[] players = FindObjectsOfType<PlayerManager>();
        foreach (PlayerManager p in players)
        {
            if (p.index == index)
            {
                // The player's index is also its slot in player_icon, so the array needs an entry
                // for each index in use. An index with no match leaves the entry unchanged.
                icon.sprite = player_icon[p.index];
                player_name.text = p.player_name;
                index_player = p.index;
                break;
            }
            
        }
    }

    public void setStatusEscape()
    {
        status.sprite = escape;
        status.gameObject.SetActive(true);
    }

    public void setStatusDead()
    {
        status.sprite = dead;
        status.gameObject.SetActive(true);
    }

}
