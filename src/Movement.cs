/*
 * Each frame, while Ismove is true, moves the object through its CharacterController along its own
 * forward and right axes by the Vertical and Horizontal inputs, at runningSpeed with LeftShift
 * held or else walkingSpeed, times frame time, then turns it about the vertical axis by Mouse X
 * times lookSpeed.
 */
using UnityEngine;

public class Movement : MonoBehaviour //Move the player with W/A/S/D, run with LeftShift, turn with the mouse
{
    public bool Ismove;
    public float walkingSpeed = 3f;
    public float runningSpeed = 6f;
    public float lookSpeed = 2f;

    private CharacterController character_controller;

    void Start()
    {
        character_controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        if(!Ismove){
            return;
        }
        float speed = Input.GetKey(KeyCode.LeftShift) ? runningSpeed : walkingSpeed;
        Vector3 move = transform.forward * Input.GetAxis("Vertical") + transform.right * Input.GetAxis("Horizontal");
        character_controller.Move(move * speed * Time.deltaTime);
        transform.rotation = transform.rotation * Quaternion.Euler(0, Input.GetAxis("Mouse X") * lookSpeed, 0);
    }
}
