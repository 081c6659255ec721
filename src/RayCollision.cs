/*
 * Deals continuous damage to Player-tagged objects inside this trigger, at a rate set between min
 * and max by intensity.
 */
using UnityEngine;

public class RayCollision : MonoBehaviour {

    float _Intensity = 0.0f;

    public float MinDamagePerSecond = 0.0f;
    public float MaxDamagePerSecond = 0.0f;

    public void SetIntensity(float i_Intensity)
    {
        _Intensity = Mathf.Max(i_Intensity, 0.0f);
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            // Lerp clamps intensity, so values of 1 or more give the maximum rate.
            float damage = Mathf.Lerp(MinDamagePerSecond, MaxDamagePerSecond, _Intensity);
            collider.gameObject.SendMessage("AddDamage", (damage * Time.deltaTime));            
        }
    }
}
