using Mirror;
using UnityEngine;

public class DoorInteract : NetworkBehaviour //Door interact use by Innocent
{
    [SerializeField] private Camera playerCamera; //Camera for use in raycast
    public float range_vision = 20f; //Vision range
    
    /// <summary>
    /// The raycast runs on every copy of the player. Only the local player's F press toggles a
    /// door.
    /// </summary>
    void Update()
    {
        if(Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out RaycastHit hit, range_vision)){
            Debug.DrawLine(playerCamera.transform.position, hit.point); //Draw line for debug on sceneView

            if(isLocalPlayer && Input.GetKeyDown(KeyCode.F)){ 
                // The collider that was hit must be tagged "door", and door_system must sit on it
                // or on one of its parents.
                if(hit.transform.CompareTag("door")){ //if press F, and the object hit has tag door
                    // The flag is true when the door is at a lower z than this player. It tells
                    // ToggleDoor which side the player is on.
                    hit.transform.GetComponentInParent<door_system>().ToggleDoor(hit.transform.position.z < transform.position.z); //Use raycast to ToggleDoor script from parents of object hit
                }
            }
        }
    }
}
