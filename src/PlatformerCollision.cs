/*
 * Turns off collisions between the parent's box collider and whatever enters this object's
 * trigger, and turns them back on when it leaves. Objects inside the trigger area therefore pass
 * through the parent's solid collider.
 */
using UnityEngine;

public class PlatformerCollision : MonoBehaviour
{
    private BoxCollider2D _Collider;

    #region Unity

    // Use this for initialization
    void Start()
    {
        Transform parent = transform.parent;

        if (parent != null)
        {
            // Stays null when there is no parent.
            _Collider = (BoxCollider2D)parent.GetComponent(typeof(BoxCollider2D));
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        Physics2D.IgnoreCollision(collider, _Collider, true);
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        Physics2D.IgnoreCollision(collider, _Collider, false);
    }

    #endregion
}
