/*
 * First menu dialog state: on entry it writes its sentence into the Text under Canvas/TextBalloon,
 * then counts frame time and asks the FSM to move to SecondDialogState once 2.5 seconds have
 * passed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstDialogState : State
{
    private UnityEngine.UI.Text _Text;
    private float _ElapsedTime;
    private string sentence = "Hi! I am a Volphant.";
    private float _Time = 2.5f;

    public FirstDialogState( string i_Id ) : base( i_Id ) { }

    public override void OnEnter()
    {
        Transform canvas = GameObject.Find( "Canvas" ).transform;
        if ( canvas != null )
        {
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

    public override void OnExit() {}

    public override void Update( float i_DeltaTime )
    {
        // FSM.Update calls this before DoTransitions, so the frame that brings the total to 2.5
        // also triggers the switch; at 60 frames per second that is about frame 150.
        _ElapsedTime += i_DeltaTime;
    }

    public override string DoTransitions()
    {
        if ( _ElapsedTime >= _Time )
        {
            return "SecondDialogState";
        }

        return "#NO";
    }
}
