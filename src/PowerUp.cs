/*
 * Removes itself when an object tagged "Player" touches its trigger. It first spawns a copy of
 * Explosion at its own position and rotation, if one is set.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{
    public ParticleSystem Explosion;

    #region Unity

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag.Equals("Player"))
        {
            if (Explosion != null)
                Instantiate(Explosion, transform.position, transform.rotation);

            Destroy(this.gameObject);
        }
    }

    #endregion
}
