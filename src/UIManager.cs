/*
 * Backs the menu screens. On start it loads the player name from PlayerPrefs, or makes and saves a
 * random one. Its button handlers pass the typed room name, room id and player name to
 * PlayerManager.localPlayer.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIManager : MonoBehaviour
{
    public static UIManager instance;
    [SerializeField, Header("Create Room panel")] private InputField room_name;
    [SerializeField, Header("Join Room panel")] private InputField room_id;
    [SerializeField, Header("Set Name panel")] private InputField player_name;
    [SerializeField] private GameObject room_list, room_view;
    void Start()
    {
        instance = this;

        // Random.Range with int bounds excludes the max, so names run from Player0000 to
        // Player9998, with ToString padding to four digits.
        string rand = "Player"+Random.Range(0,9999).ToString("0000");

        if(PlayerPrefs.HasKey("player_name"))
        {
            player_name.text = PlayerPrefs.GetString("player_name");
        }else{
            player_name.text = rand;
            PlayerPrefs.SetString("player_name", rand);
        }
    }

    public void CreateRoom()
    {
        // PlayerManager.localPlayer is used without a null check, so it must be set before these
        // buttons are used.
        PlayerManager.localPlayer.HostGame(room_name.text);
    }

    public void JoinRoom()
    {
        PlayerManager.localPlayer.JoinGame(room_id.text);
    }

    public void OnChangeName(string name)
    {
        // An empty name becomes a fresh random name, which is also written back into the field so
        // the field never stays blank.
        if(name == "")
        {
           string rand = "Player"+Random.Range(0,9999).ToString("0000");
            PlayerPrefs.SetString("player_name", rand);
            player_name.text = rand;
            PlayerManager.localPlayer.setName(rand);
        }else{
            PlayerPrefs.SetString("player_name", name);
            PlayerManager.localPlayer.setName(name);
        }

    }

    public void HostSuccess(bool success)
    {
    }

    public void JoinSuccess(bool success)
    {

    }
}
