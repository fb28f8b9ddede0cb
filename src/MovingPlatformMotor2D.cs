/*
 * Moves the platform each physics step by its velocity once one is assigned; assigning position
 * teleports it, records the old spot and stops it. Characters standing on it invoke
 * onPlatformerMotorContact.
 */
using UnityEngine;
public class MovingPlatformMotor2D : MonoBehaviour
{

    public Vector2 velocity
    {
        get { return _velocity; }
        set
        {
            _velocitySet = true;
            _velocity = value;
        }
    }
    private bool _velocitySet = false;
    private Vector2 _velocity = new Vector2();

    public Vector2 position
    {
        get { return transform.position; }
        set
        {
            previousPosition = transform.position;
            transform.position = value;
            velocity = Vector2.zero;
            // Needed because the velocity setter just raised the flag.
            _velocitySet = false;
        }
    }


    public Vector2 previousPosition { get; private set; }


    public System.Action<CharacterController2D> onPlatformerMotorContact;




    void FixedUpdate()
    {
        if (_velocitySet)
        {
            previousPosition = transform.position;
            transform.position += (Vector3)velocity * Time.fixedDeltaTime;
        }
    }
}
