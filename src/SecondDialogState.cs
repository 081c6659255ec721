/*
 * Second menu dialog state: shows its sentence in the Canvas/TextBalloon Text on entry. After 6
 * seconds of accumulated frame time it sends the FSM to ThirdDialogState.
 */
using UnityEngine;
using UnityEngine.UI;

public class SecondDialogState : State
{
    private UnityEngine.UI.Text _Text;
    private float _ElapsedTime;
    private string sentence = "Since my mind is too complex for human kind you are required to play with a partner in order to move me.";
    private float _Time = 6.0f;

    public SecondDialogState( string i_Id ) : base( i_Id ) { }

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
                        // Each entry rewrites the shared balloon text, replacing whatever the
                        // previous dialog state wrote.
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
        // Until 6 seconds have passed, "#NO" keeps this state active; the FSM then exits here and
        // enters ThirdDialogState.
        if ( _ElapsedTime >= _Time )
        {
            return "ThirdDialogState";
        }

        return "#NO";
    }
}
