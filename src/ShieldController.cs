/*
 * Turns the particle emission of the child ScudoPotere on only while this object's MegaShoot
 * reports it can shoot. The state is re-applied every frame.
 */
using UnityEngine;

public class ShieldController : MonoBehaviour {

    private ParticleSystem _Shield;
    private MegaShoot _MegaShoot;

	// Use this for initialization
	void Start () {
        // The shield is optional: if the child or its particle system is missing, Update changes
        // nothing.
        Transform shieldTransform = transform.FindChild("ScudoPotere");
        if (shieldTransform != null)
        {
            _Shield = (ParticleSystem)shieldTransform.GetComponent(typeof(ParticleSystem));
        }
	    
        _MegaShoot = (MegaShoot)GetComponent(typeof(MegaShoot));
	}
	
	// Update is called once per frame
	void Update () {
        if (_MegaShoot != null)
        {
            if (_MegaShoot.bCanShoot == true)
            {
                //enable
                if (_Shield != null)
                {
                    _Shield.enableEmission = true;
                }
            }
            else
            {
                //disable
                if (_Shield != null)
                {
                    _Shield.enableEmission = false;
                }
            }
        }
        else
        {
            // Without a MegaShoot component, the shield is always kept off.
            if (_Shield != null)
            {
                _Shield.enableEmission = false;
            }
        }
	}
}
