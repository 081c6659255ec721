/*
 * Copies gameplay state into Animator parameters every frame. Start looks for an Animator on this
 * object or its children and caches sibling components. If no Animator is found, Start logs an
 * error and caches nothing, and Update then returns immediately.
 */
using UnityEngine;

public class AnimController : MonoBehaviour {

    // Use this for initialization
    void Start () {
		_Anim = this.gameObject.GetComponentInChildren<Animator>();
        if (_Anim == null)
        {
            Debug.LogError("[" + this.gameObject.name + "] Animator not found.");
            // Returning here leaves the other references null as well, but Update stops on the
            // null Animator before it reads them.
            return;
        }

        _RigidBody = this.gameObject.GetComponent<Rigidbody2D>();
        _PlayerController = this.gameObject.GetComponent<MovementController>();
        _MegaShoot = this.gameObject.GetComponent<MegaShoot>();
        _Lifebar = this.gameObject.GetComponent<Lifebar>();
    }

    private Animator _Anim;
    private Rigidbody2D _RigidBody;
    private MovementController _PlayerController;
    private MegaShoot _MegaShoot;
    private Lifebar _Lifebar;
    /// <summary>
    /// When true, Update writes only ForcedSpeed and ForcedGrounded; Fire, Charging, Special and
    /// Dead keep whatever values they last had.
    /// </summary>
    public bool ForceParams;
    public float ForcedSpeed;
    public bool ForcedGrounded = true;

    // Update is called once per frame
    void Update () {
        if (_Anim == null)
            return;
        
        if (ForceParams)
        {
            _Anim.SetFloat("Speed", ForcedSpeed);
            _Anim.SetBool("Grounded", ForcedGrounded);
        }
        else
        {
            // Only horizontal speed is used, as an absolute value, so a velocity.x of -3 gives a
            // Speed of 3.
            if (_RigidBody != null)
                _Anim.SetFloat("Speed", Mathf.Abs(_RigidBody.velocity.x));
            else
                _Anim.SetFloat("Speed", 0);
            
            // A missing or disabled MovementController makes the animation grounded and not
            // firing.
            if (_PlayerController != null && _PlayerController.enabled)
            {
                _Anim.SetBool("Grounded", _PlayerController.bGrounded);
                _Anim.SetBool("Fire", _PlayerController.bFire);
            }
            else
            {
                _Anim.SetBool("Grounded", true);
                _Anim.SetBool("Fire", false);
            }

            // There is no fallback here, so Charging and Special keep their last values when
            // MegaShoot is missing or disabled.
            if (_MegaShoot != null && _MegaShoot.enabled)
            {
                _Anim.SetBool("Charging", _MegaShoot.bPreparingShoot);
                _Anim.SetBool("Special", _MegaShoot.bShooting);
            }

            if(_Lifebar != null && _Lifebar.enabled)
            {
                _Anim.SetBool("Dead", _Lifebar.IsDead);
            }
            else
            {
                _Anim.SetBool("Dead", false);
            }
        }
    }
}
