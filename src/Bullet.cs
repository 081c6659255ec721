/*
 * A projectile that Launch sets moving and that destroys itself on its first trigger contact.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public ParticleSystem Explosion;

    public float Speed = 15;
    public float Damage = 0.05f;

    public void Launch(Vector2 i_Direction)
    {
        // A unit direction gives the default 15 units per second; a longer vector gives more.
        GetComponent<Rigidbody2D>().velocity = i_Direction * Speed;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            // Any trigger contact ends the bullet, but only Player-tagged objects receive
            // AddDamage.
            collider.gameObject.SendMessage("AddDamage", Damage);
        }

        Instantiate(Explosion, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
