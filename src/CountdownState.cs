/*
 * Counts down three seconds in the text balloon, showing the whole seconds left each frame, then
 * DoTransitions returns "WaitForAButtonState". OnEnter resets the timer and finds the balloon's
 * Text, so each entry restarts the count.
 */
using UnityEngine.UI;
using UnityEngine;

public class CountdownState : State
{
    // Text
    private Text _Text;

    // Time in seconds
    private float _Time = 3.0f;
    // Elapsed time
    private float _ElapsedTime;

    public CountdownState(string i_Id)
        : base(i_Id)
    {
    }

    public override void OnEnter()
    {
        _Time = 3.0f;
        _ElapsedTime = 0.0f;

        Transform l_Canvas = GameObject.Find("Canvas").transform;

        if (l_Canvas != null)
        {
            Transform l_TextBalloon = l_Canvas.FindChild("TextBalloon");

            if (l_TextBalloon != null)
            {
                Transform l_TextTransform = l_TextBalloon.FindChild("Text");

                if (l_TextTransform != null)
                {
                    _Text = (Text)l_TextTransform.GetComponent(typeof(Text));
                }
            }
        }
    }

    public override void OnExit()
    {
    }

    public override void Update(float i_DeltaTime)
    {
        // Seconds left are rounded up and computed before time advances, so the window shows 3, 2,
        // 1: elapsed 0.4 gives ceil(2.6) = 3, elapsed 2.1 gives ceil(0.9) = 1.
        float f_Display = _Time - _ElapsedTime;

        int l_Seconds = (int)Mathf.Ceil(f_Display);

        SetText(l_Seconds.ToString());

        _ElapsedTime += i_DeltaTime;
    }

    public override string DoTransitions()
    {
        if (_ElapsedTime >= _Time)
        {
            return "WaitForAButtonState";
        }

        return "#NO";
    }


    /// <summary>
    /// Does nothing when OnEnter found no Text.
    /// </summary>
    void SetText(string s)
    {
        if (_Text != null)
        {
            _Text.text = s;
        }
    }
}
