/*
 * Shows the text balloon with the countdown instruction, then waits until three seconds of Update
 * time have built up. After that DoTransitions returns "CountdownState".
 */
using UnityEngine.UI;
using UnityEngine;

public class FourthDialogState : State
{
    private string sentence = "Press 'A' button at the end of the countdown.";

    // Component
    private Text _Text;

    // Time in seconds
    private float _Time = 3.0f;
    // Elapsed time
    private float _ElapsedTime;

    public FourthDialogState(string i_Id)
        : base(i_Id)
    {
    }

    public override void OnEnter()
    {
        Transform l_Canvas = GameObject.Find("Canvas").transform;

        if (l_Canvas != null)
        {
            Transform l_TextBalloon = l_Canvas.FindChild("TextBalloon");

            if (l_TextBalloon != null)
            {
                // The balloon may have been hidden earlier, so it is switched back on before its
                // text is set.
                l_TextBalloon.gameObject.SetActive(true);

                Transform l_TextTransform = l_TextBalloon.FindChild("Text");

                if (l_TextTransform != null)
                {
                    // This is the balloon's child "Text", the same object CountdownState later
                    // writes the seconds into.
                    _Text = (Text)l_TextTransform.GetComponent(typeof(Text));

                    if (_Text != null)
                    {
                        _Text.text = sentence;
                    }
                }
            }
        }
    }

    public override void OnExit()
    {
    }

    public override void Update(float i_DeltaTime)
    {
        // Only accumulates; the three-second test lives in DoTransitions.
        _ElapsedTime += i_DeltaTime;
    }

    public override string DoTransitions()
    {
        if (_ElapsedTime >= _Time)
        {
            return "CountdownState";
        }

        return "#NO";
    }
}
