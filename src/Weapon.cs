/*
 * Fires bullets from a muzzle transform. Shoot spawns BulletPrefab there and parents it under a
 * scene object named Bullets if one exists. It then stops the bullet colliding with the shooter
 * and launches it along the muzzle's right axis.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

    private GameObject _Root = null;

    public GameObject BulletPrefab;
    public Transform WeaponTransform;

    void Start()
    {
        if (WeaponTransform == null)
        {
            // Falls back to a child named Weapon when no muzzle was assigned in the inspector.
            WeaponTransform = transform.FindChild("Weapon");
        }

        // Parenting only groups bullets in the hierarchy; without a Bullets object they stay at
        // the scene root.
        _Root = GameObject.Find("Bullets");        
    }

    public void Shoot()
    {
        if (BulletPrefab != null && WeaponTransform != null)
        {
            GameObject bullet = (GameObject)Instantiate(BulletPrefab, WeaponTransform.position, WeaponTransform.rotation);
            if (_Root != null)
            {
                bullet.transform.parent = _Root.transform;
            }   
        
            if (gameObject.GetComponent<Collider2D>() != null)
            {
                if (bullet.GetComponent<Collider2D>() != null)
                {
                    // Ignoring collision between the bullet and the shooter's own collider keeps a
                    // freshly spawned bullet from hitting whoever fired it.
                    Physics2D.IgnoreCollision(bullet.GetComponent<Collider2D>(), gameObject.GetComponent<Collider2D>(), true);
                    Bullet script = (Bullet)bullet.GetComponent(typeof(Bullet));
                    if (script != null)
                    {
                        script.Launch(WeaponTransform.right);
                    }
                    else
                    {
                        // A bullet that cannot be launched is destroyed at once and logged, not
                        // left idle in the scene.
                        Destroy(bullet);
                        Debug.LogError("[" + bullet.name + "] Missing Bullet script.");
                    }                    
                }
                else
                {
                    Destroy(bullet);
                    Debug.LogError("[" + bullet.name + "] Missing Bullet script.");
                }
            }
            else
            {
                Destroy(bullet);
                Debug.LogError("[" + gameObject.name + "] Missing collider2D.");
            }
        }        
    }
}
