/*
 * Waits until all four players hold their jump buttons together. OnEnter swaps the balloon text
 * for the A button image, and DoTransitions returns "BrainSynchingState" on the frame the last of
 * the four buttons goes down.
 */
using UnityEngine;

public class WaitForAButtonState : State
{    
    public WaitForAButtonState(string i_Id)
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
                Transform l_Text = l_TextBalloon.FindChild("Text");

                Transform l_AButton = l_TextBalloon.FindChild("AButton");

                if (l_Text != null)
                {
                    l_Text.gameObject.SetActive(false);
                }

                if (l_AButton != null)
                {
                    l_AButton.gameObject.SetActive(true);
                }
            }
        }
    }

    public override void OnExit()
    {
    }

    public override void Update(float i_DeltaTime)
    {
    }

    public override string DoTransitions()
    {
        // && binds tighter than ||, so each line is one case: one button pressed this frame while
        // the other three are held. With P1 to P3 held, pressing P4 matches the last line, while
        // four buttons held since earlier frames match none.
        if (Input.GetButtonDown("P1_Jump") && Input.GetButton("P2_Jump") && Input.GetButton("P3_Jump") && Input.GetButton("P4_Jump") ||
            Input.GetButton("P1_Jump") && Input.GetButtonDown("P2_Jump") && Input.GetButton("P3_Jump") && Input.GetButton("P4_Jump") ||
            Input.GetButton("P1_Jump") && Input.GetButton("P2_Jump") && Input.GetButtonDown("P3_Jump") && Input.GetButton("P4_Jump") ||
             Input.GetButton("P1_Jump") && Input.GetButton("P2_Jump") && Input.GetButton("P3_Jump") && Input.GetButtonDown("P4_Jump"))            
        {
            return "BrainSynchingState";
        }

        return "#NO";
    }
}
