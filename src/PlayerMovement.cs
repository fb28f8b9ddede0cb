using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public CharacterController2D controller;
    float horizontal;
    bool jump;

    // Reads the keys every frame.
    void Update()
    {
        horizontal = Input.GetAxisRaw("Horizontal");
        if (Input.GetButtonDown("Jump"))
        {
            jump = true;
        }
    }

    // Moves the player in the physics step.
    void FixedUpdate()
    {
        controller.Move(horizontal, jump);
        jump = false;
    }
}
