/*
 * Drives a 2D player body from input axes and buttons or from AI messages. Start picks the player
 * number from the object name, subscribes the five AI messages for that number, and reads the
 * initial facing and the Weapon and MegaShoot components. Horizontal movement runs in FixedUpdate
 * as forces capped at MaxSpeed, while Update handles jump, fire and mega fire. The public touch
 * methods repeat the same movement, jump and fire rules, and the AI handlers call them, so AI and
 * input share the ground state and fire timer.
 */
using UnityEngine;

public class MovementController : MonoBehaviour
{
    public float MaxSpeed = 5.0f;
    public float MoveForce = 75.0f;
    public float JumpForce = 1200.0f;
    public bool AllowDoubleJump;
    /// <summary>
    /// A double jump is allowed only while vertical speed is below this value, so it cannot stack
    /// on a fast rising first jump.
    /// </summary>
    public float DoubleJumpThreshold = 0.25f;
    public string Horizontal1 = "P1_Horizontal";
    public string Vertical1 = "P1_Vertical";
    public string Jump1 = "P1_Jump";
    public string Fire1 = "P1_Fire";
    public string Attack1 = "P1_Attack";
    public string MegaFire1 = "P1_MegaFire";
    public float HorizontalThreshold = 0.2f;
    public float VerticalThreshold = 0.2f;
    public float FireDelay = 0.7f;
    /// <summary>
    /// Points tested for ground contact; the body counts as grounded when a circle of GroundRadius
    /// around any of them overlaps GroundMask.
    /// </summary>
    public Transform[] GroundCheck;
    public LayerMask GroundMask;
    public float GroundRadius;

    private bool _bGrounded;
    private bool _bFacingRight;
    /// <summary>
    /// Set by a jump made in the air and cleared on touching ground, so only one air jump happens
    /// per airtime.
    /// </summary>
    private bool _bDoubleJump;
    private bool _bFire;
    /// <summary>
    /// Seconds since the last shot; it grows in HandleFire and is also read by fireTouch.
    /// </summary>
    private float _FireTimer;
    private Weapon _Weapon;
    private MegaShoot _MegaShoot;


    public bool bGrounded
    {
        get 
        {
            return _bGrounded;
        }
    }

    public bool bFire
    {
        get
        {
            return _bFire;
        }
    }



    #region Unity

    // Use this for initialization
    void Start()
    {
        _bFacingRight = true; //default facing
                              //The transform is only going to be forwards or backwards so no need for vectors.

        string l_Player = this.transform.name;

        // Any name other than "Player1" maps to player "2", so messages such as "JumpPlayer2"
        // drive it.
        if (l_Player.Equals("Player1"))
        {
            l_Player = "1";
        }
        else
        {
            l_Player = "2";
        }

        Messenger.AddListener("ShootPlayer" + l_Player, aiShoot);
        Messenger.AddListener("MegaShootPlayer" + l_Player, aiMegaShoot);
        Messenger.AddListener("JumpPlayer" + l_Player, aiJump);
        Messenger.AddListener("RightPlayer" + l_Player, aiRight);
        Messenger.AddListener("LeftPlayer" + l_Player, aiLeft);




        // The dot product of the object's right axis with world right is negative when the object
        // has been turned to face left, for example by a 180 degree turn about Y.
        float dot = Vector3.Dot(this.transform.right, Vector3.right);

        if (dot < 0)
        {
            _bFacingRight = false;
        }

        _Weapon = (Weapon)this.GetComponent(typeof(Weapon));
        
        _MegaShoot = (MegaShoot)this.GetComponent(typeof(MegaShoot));
    }

    /// <summary>
    /// Movement uses forces, so it runs on the physics step.
    /// </summary>
    void FixedUpdate()
    {
        HandleHorizontalAxis();
    }

    // Update is called once per frame
    void Update()
    {
        // These rely on GetButtonDown, which is true for a single frame and could be missed on a
        // frame with no physics step, so they run in Update.
        HandleJump();                
        HandleFire();
        HandleMegaFire();
    }

    #endregion    

    #region Private methods

    void Flip()
    {
        _bFacingRight = !_bFacingRight;
        // Turning about Y mirrors the object and its children instead of changing scale.
        this.transform.Rotate(Vector3.up, 180);
    }

    void HandleHorizontalAxis()
    {        
        float l_HorizontalAxis = Input.GetAxis(Horizontal1);

        if (Mathf.Abs(l_HorizontalAxis) > Mathf.Epsilon)
        {            
            float l_Axis = l_HorizontalAxis;

            if (Mathf.Abs(l_Axis) > Mathf.Epsilon)
            {
                // Force is added only while speed in the pushed direction is below MaxSpeed: with
                // MaxSpeed 5 and velocity x 4.5, axis 1 gives 4.5 < 5 and pushes, and axis -1
                // gives -4.5 < 5 and pushes back at once.
                if (l_Axis * GetComponent<Rigidbody2D>().velocity.x < MaxSpeed)
                {
                    GetComponent<Rigidbody2D>().AddForce(l_Axis * MoveForce * Vector2.right);
                }

                // Force can overshoot, so horizontal speed is clamped to MaxSpeed, keeping its
                // sign and the vertical speed.
                if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > MaxSpeed)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sign(GetComponent<Rigidbody2D>().velocity.x) * MaxSpeed,
                                                                        GetComponent<Rigidbody2D>().velocity.y);
                }

                if (l_Axis > Mathf.Epsilon)
                {
                    if (!_bFacingRight)
                    {
                        Flip();
                    }
                }
                else if (l_Axis < -Mathf.Epsilon)
                {
                    if (_bFacingRight)
                    {
                        Flip();
                    }
                }
            }
        }
    }

    void HandleJump()
    {
        // Recomputed every frame, so jumpTouch reads the value from the last Update.
        _bGrounded = false;

        foreach (Transform l_GroundCheck in GroundCheck)
        {
            _bGrounded = _bGrounded || Physics2D.OverlapCircle(l_GroundCheck.position, GroundRadius, GroundMask);
        }

        if (_bGrounded)
            _bDoubleJump = false;

        bool l_bJump = false;

        if (Input.GetButtonDown(Jump1))
            l_bJump = true;

        if (l_bJump)
        {
            // A grounded jump always passes; in the air it needs AllowDoubleJump, no air jump yet,
            // and vertical speed below DoubleJumpThreshold.
            if (_bGrounded || (!_bDoubleJump && GetComponent<Rigidbody2D>().velocity.y < DoubleJumpThreshold && AllowDoubleJump))
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, JumpForce));

                // Only a jump made while airborne uses up the double jump.
                if (!_bDoubleJump && !_bGrounded)
                {
                    _bDoubleJump = true;
                }
            }
        }
    }

    public void jumpTouch()
    {
        if (_bGrounded || (!_bDoubleJump && GetComponent<Rigidbody2D>().velocity.y < DoubleJumpThreshold && AllowDoubleJump))
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, JumpForce));

            if (!_bDoubleJump && !_bGrounded)
            {
                _bDoubleJump = true;
            }
        }
    }

    public void horizontalTouch(Vector2 axis)
    {
        // The two components are averaged, so aiRight's (1, 0) becomes 0.5 and AI movement pushes
        // with half the force of a full stick.
        float l_HorizontalAxis = (axis.x + axis.y) * 0.5f;

        if (Mathf.Abs(l_HorizontalAxis) > Mathf.Epsilon)
        {
            float l_Axis = l_HorizontalAxis;

            if (Mathf.Abs(l_Axis) > Mathf.Epsilon)
            {
                if (l_Axis * GetComponent<Rigidbody2D>().velocity.x < MaxSpeed)
                {
                    GetComponent<Rigidbody2D>().AddForce(l_Axis * MoveForce * Vector2.right);
                }

                if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) > MaxSpeed)
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(Mathf.Sign(GetComponent<Rigidbody2D>().velocity.x) * MaxSpeed,
                                                                        GetComponent<Rigidbody2D>().velocity.y);
                }

                if (l_Axis > Mathf.Epsilon)
                {
                    if (!_bFacingRight)
                    {
                        Flip();
                    }
                }
                else if (l_Axis < -Mathf.Epsilon)
                {
                    if (_bFacingRight)
                    {
                        Flip();                        
                    }
                }
            }
        }
    }

    public void fireTouch()
    {
        if (_Weapon != null)
        {
            // Relies on HandleFire to advance the timer; with FireDelay 0.7, a call less than 0.7
            // s after the last shot does nothing.
            if (_FireTimer > FireDelay)
            {
                // Restart timer
                _FireTimer = 0.0f;

                _Weapon.Shoot();
            }            
        }
        else
        {
            _FireTimer = 0.0f;
        }
    }

    public void megafireTouch()
    {
        if (_MegaShoot != null)
        {
            _MegaShoot.Shoot();
        }
    }

    void HandleFire()
    {
        if (_Weapon != null)
        {
            // The timer counts only while a Weapon exists; without one the timer and flag stay
            // reset.
            _FireTimer += Time.deltaTime;

            // True only on the frame a shot is fired, which is what bFire reports.
            _bFire = false;

            if (_FireTimer > FireDelay)
            {
                if (Input.GetButtonDown(Fire1))
                    _bFire = true;                

                if (_bFire)
                {
                    // Restart timer
                    _FireTimer = 0.0f;

                    _Weapon.Shoot();
                }
            }
        }
        else
        {
            _FireTimer = 0.0f;
            _bFire = false;
        }
    }

    /// <summary>
    /// Unlike normal fire there is no delay here; each press calls Shoot.
    /// </summary>
    void HandleMegaFire()
    {
        if (_MegaShoot != null)
        {            
            bool l_bMegaFire = false;

            if (Input.GetButtonDown(MegaFire1))
            {                
                l_bMegaFire = true;
            }

            if (l_bMegaFire)
            {
                _MegaShoot.Shoot();
            }
        }
    }

    #endregion

    #region Events

    void aiShoot()
    {
        fireTouch();
    }

    void aiMegaShoot()
    {
        megafireTouch();
    }

    void aiJump()
    {
        jumpTouch();
    }

    void aiRight()
    {
        horizontalTouch(new Vector2(1, 0));
    }

    void aiLeft()
    {
        horizontalTouch(new Vector2(-1, 0));
    }
    #endregion
}
