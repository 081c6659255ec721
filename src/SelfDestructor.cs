using UnityEngine;

public class SelfDestructor : MonoBehaviour {

    ParticleSystem ps;

	// Use this for initialization
	void Start () {
        ps = (ParticleSystem)GetComponent(typeof(ParticleSystem));
	}
	
	// Update is called once per frame
	void Update () {
	    if (ps != null)
        {
            // Destroys the object once its particle system has no live particles left; without a
            // particle system it stays.
            if (ps.IsAlive() == false)
            {                
                Destroy(gameObject);
            }
        }
	}
}
