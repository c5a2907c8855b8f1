using UnityEngine;
using UnityEngine.UI;

public class RoomListUI : MonoBehaviour
{
    [SerializeField] private Text room_name, room_count;

    /// <summary>
    /// Only the name is filled in; room_count is left as it is.
    /// </summary>
    public void setRoomData(Match m){

        room_name.text = m.room_name;

    }

}
