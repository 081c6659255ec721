/*
 * Each frame copies both players' Lifebar.Life into two UI sliders. Start finds Player1 and
 * Player2 by name and caches their Lifebars. When no sliders are assigned in the Inspector, it
 * falls back to the child sliders Lifebar1 and Lifebar2.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    private Lifebar _Player1Lifebar;
    private Lifebar _Player2Lifebar;
    public UnityEngine.UI.Slider Player1Slider;
    public UnityEngine.UI.Slider Player2Slider;

    private void Start()
    {
        GameObject Player1 = GameObject.Find( "Player1" );
        GameObject Player2 = GameObject.Find( "Player2" );
        if ( Player1 != null )
        {
            _Player1Lifebar = ( Lifebar )Player1.GetComponent( typeof( Lifebar ) );
        }
        else
        {
            // Logged when no active object named Player1 exists; a player object lacking a Lifebar
            // leaves the field null without a message.
            Debug.LogError( "Player1 doesn' t have a Lifebar Script" );
        }

        if ( Player2 != null )
        {
            _Player2Lifebar = ( Lifebar )Player2.GetComponent( typeof( Lifebar ) );
        }
        else
        {
            Debug.LogError( "Player2 doesn' t have a Lifebar Script" );
        }

        if ( Player1Slider == null )
        {
            Player1Slider = ( UnityEngine.UI.Slider )transform.FindChild( "Lifebar1" ).GetComponent( typeof( UnityEngine.UI.Slider ) );
        }

        if ( Player2Slider == null )
        {
            Player2Slider = ( UnityEngine.UI.Slider )transform.FindChild( "Lifebar2" ).GetComponent( typeof( UnityEngine.UI.Slider ) );
        }
    }

    private void Update()
    {
        // A side with no Lifebar or slider is skipped, so its slider keeps its last value.
        if ( _Player1Lifebar != null && Player1Slider != null )
        {
            Player1Slider.value = _Player1Lifebar.Life;
        }

        if ( _Player2Lifebar != null && Player2Slider != null )
        {
            Player2Slider.value = _Player2Lifebar.Life;
        }
    }
}
