/*
 * Third menu dialog state: puts its sentence into the Canvas/TextBalloon Text when entered and
 * hands over to CheckJoysticksState after 4 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThirdDialogState : State
{
    private UnityEngine.UI.Text _Text;
    private float _ElapsedTime;
    private string sentence = "We' ll run a simple synchro test to prove your connection.";
    private float _Time = 4.0f;

    public ThirdDialogState( string i_Id ) : base( i_Id ) { }

    public override void OnEnter()
    {
        Transform canvas = GameObject.Find( "Canvas" ).transform;
        if ( canvas != null )
        {
            // A missing TextBalloon, Text child or Text component leaves the balloon unchanged
            // without error.
            Transform textBalloon = canvas.FindChild( "TextBalloon" );
            if ( textBalloon != null )
            {
                Transform txt = textBalloon.FindChild( "Text" );
                if ( txt != null )
                {
                    _Text = ( UnityEngine.UI.Text )txt.GetComponent( typeof( UnityEngine.UI.Text ) );
                    if ( _Text != null )
                    {
                        _Text.text = sentence;
                    }
                }
            }
        }
    }

    public override void OnExit() { }

    public override void Update( float i_DeltaTime )
    {
        _ElapsedTime += i_DeltaTime;
    }

    public override string DoTransitions()
    {
        // Example: at 30 frames per second, a deltaTime near 0.033 reaches 4 seconds after about
        // 120 frames, and the FSM enters CheckJoysticksState on that frame.
        if ( _ElapsedTime >= _Time )
        {
            return "CheckJoysticksState";
        }

        return "#NO";
    }
}
