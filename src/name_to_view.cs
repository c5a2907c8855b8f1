/*
 * Billboards the object: after each frame's updates it faces the way the main camera faces.
 */
using UnityEngine;

public class name_to_view : MonoBehaviour
{
    private void LateUpdate() {
        if(Camera.main != null){
            transform.LookAt(transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);
        }
    }
}
