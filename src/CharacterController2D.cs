using System;
using UnityEngine;
using UnityEngine.Events;
public class CharacterController2D : MonoBehaviour
{
    [SerializeField]
    public float m_JumpForce = 400f;                          // Amount of force added when the player jumps.
    [Range(0, .3f)][SerializeField] private float m_MovementSmoothing = .05f;	// How much to smooth out the movement
    [SerializeField] private bool m_AirControl = false;							// Whether or not a player can steer while jumping;
    [SerializeField] private LayerMask m_WhatIsGround;							// A mask determining what is ground to the character
    [SerializeField] private Transform m_GroundCheck;							// A position marking where to check if the player is grounded.
    [SerializeField] private Transform m_CeilingCheck;							// A position marking where to check for ceilings
    [SerializeField] private Collider2D m_FootCollider;

    const float k_GroundedRadius = 0.25f; // Radius of the overlap circle to determine if grounded
    private bool m_Grounded;            // Whether or not the player is grounded.
    private Rigidbody2D m_Rigidbody2D;
    private bool m_FacingRight = true;  // For determining which way the player is currently facing.
    private Vector3 velocity = Vector3.zero;
    public bool m_Ice = false;
    public Animator animator;
    public AudioClip clip;
    private void Awake()
    {
        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        
    }

    private void FixedUpdate()
    {
        // Grounded and ice state are rebuilt from scratch every physics step.
        m_Grounded = false;
        m_Ice = false;
        // Airborne gravity is three times the grounded value, so falls are quicker than on the
        // ground.
        m_Rigidbody2D.gravityScale = 3;

        Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
        
        for (int i = 0; i < colliders.Length; i++)
        {
          
            // Skips the player's own colliders when they share the ground layer.
            if (colliders[i].gameObject != gameObject)
            {
              
                m_Grounded = true;
                
                animator.SetBool("Jump", false);
                m_Rigidbody2D.gravityScale = 1;
                // Touching any collider tagged Ice marks the player as on ice for this step.
                if (colliders[i].tag == "Ice")
                {
                     m_Ice = true;
                }
                // Tells a moving platform underfoot that the player touches it.
                MovingPlatformMotor2D platform = colliders[i].GetComponent<MovingPlatformMotor2D>();
                if (platform != null && platform.onPlatformerMotorContact != null)
                {
                    platform.onPlatformerMotorContact(this);
                }
            }

        }
        animator.SetFloat("YSpeed", m_Rigidbody2D.velocity.y);
    }


    public void Move(float move, bool jump)
    {
        animator.SetFloat("XSpeed", Mathf.Abs(move));
        //only control the player if grounded or airControl is turned on
        if ( m_Grounded || m_AirControl)
        {
         

            	// On normal ground, force is applied and horizontal speed is capped at ten times
            	// the input.
            	if (!m_Ice)
            	{
            		m_Rigidbody2D.AddForce(new Vector2(move*50f, 0f));
					// For example, an input of 0.5 limits horizontal speed to 5.
					if (Mathf.Abs(m_Rigidbody2D.velocity.x) > Mathf.Abs(move*10)) m_Rigidbody2D.velocity = new Vector2(move * 10f, m_Rigidbody2D.velocity.y);
				}
				else m_Rigidbody2D.AddForce(new Vector2(move*10, 0f));

            // If the input is moving the player right and the player is facing left...
            if (move > 0 && !m_FacingRight)
            {
                // ... flip the player.
                Flip();
            }
            // Otherwise if the input is moving the player left and the player is facing right...
            else if (move < 0 && m_FacingRight)
            {
                // ... flip the player.
                Flip();
            }
        }
        // If the player should jump...
        if (m_Grounded && jump)
        {
            animator.SetBool("Jump", true);
            // Lifts the player one unit first, so the next ground check does not catch the floor
            // straight away.
            transform.position = transform.position + new Vector3(0, 1, 0);
            m_Grounded = false;
            // An impulse applies the whole jump force at once rather than over time.
            m_Rigidbody2D.AddForce(new Vector2(0f, m_JumpForce), ForceMode2D.Impulse);
            m_Rigidbody2D.gravityScale = 3;
            GetComponent<AudioSource>().clip = clip;
            GetComponent<AudioSource>().Play();

        }
    }


    private void Flip()
    {
    	// Turning stops horizontal motion on normal ground; on ice the player keeps sliding.
    	if (!m_Ice) m_Rigidbody2D.velocity = new Vector2(0, m_Rigidbody2D.velocity.y);
		// Switch the way the player is labelled as facing.
        m_FacingRight = !m_FacingRight;

        // Multiply the player's x local scale by -1.
        Vector3 theScale = transform.localScale;
        // Mirrors the sprite by flipping the x scale instead of rotating it.
        theScale.x *= -1;
        transform.localScale = theScale;

    }
}
