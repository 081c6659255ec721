/*
 * Holds a player's life from 1 down to 0 and ends the match when damage drains it.
 */
using UnityEngine;

public class Lifebar : MonoBehaviour
{
    private float _fLife;

    // Getters
    public float Life { get { return _fLife; } }
    public bool IsDead { get { return ( _fLife <= 0.0f ); } }

    // MonoBehaviour
    private void Start()
    {
        _fLife = 1.0f;
    }

    // Methods
    public void AddDamage( float i_fDamage )
    {
        // Example: life 0.3 and damage 0.5 give max(0, -0.2) = 0, which ends the match.
        _fLife = Mathf.Max( 0.0f, _fLife - i_fDamage );
        if ( _fLife <= 0.0f )
        {
            GameManager.Instance.EndMatch();
            Debug.Log( "[" + gameObject.name + "] GAME OVER" );
        }
    }
}
