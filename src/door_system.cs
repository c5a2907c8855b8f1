using Mirror;
using UnityEngine;

public class door_system : NetworkBehaviour //Door open and shut, the same for every client
{
    [SyncVar(hook = nameof(DoorHook))] public float angle; //0 when shut, 90 or -90 when open

    //Turn the door about its hinge away from the player, IsFront is true when the player stands on its +z side
    public void ToggleDoor(bool IsFront){
        CmdToggleDoor(angle != 0 ? 0 : IsFront ? 90 : -90);
    }

    [Command(requiresAuthority = false)] //client can contact function through server without ownership
    public void CmdToggleDoor(float new_angle){
        angle = new_angle;
    }

    void DoorHook(float b, float new_angle){
        transform.localRotation = Quaternion.Euler(0, new_angle, 0);
    }
}
