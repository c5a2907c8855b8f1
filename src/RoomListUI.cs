/*
 * Fills one room row's two labels from a match: its room name and its current player count.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomListUI : MonoBehaviour
{
    [SerializeField] private Text room_name, room_count;

    public void setRoomData(Match m){

        room_name.text = m.room_name;
        room_count.text = m.players.Count.ToString();

    }

}
