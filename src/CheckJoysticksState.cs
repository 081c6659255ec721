/*
 * Lets players confirm their controllers before play: each of four controller icons shows only
 * while that player's jump button is held. OnEnter swaps the background to the check screen, hides
 * the text balloon and both player objects, and caches the four icons. Update polls the buttons
 * every frame, and any Start press makes DoTransitions return "FourthDialogState". OnExit hides
 * the check panel and brings the players back.
 */
using UnityEngine;

public class CheckJoysticksState : State
{
    private bool controller1Visible;
    private bool controller2Visible;
    private bool controller3Visible;
    private bool controller4Visible;
    /// <summary>
    /// Icon objects found under CheckJoysticks in OnEnter; each stays null if that panel is not
    /// found, and Update skips null ones.
    /// </summary>
    private GameObject controller1;
    private GameObject controller2;
    private GameObject controller3;
    private GameObject controller4;
    
    private Transform backgrounds;
    /// <summary>
    /// Kept from OnEnter because GameObject.Find only returns active objects, so once they are
    /// deactivated here OnExit could not find them again.
    /// </summary>
    private GameObject player1;
    private GameObject player2;

    public CheckJoysticksState(string i_Id)
        : base(i_Id)
    {        
    }

    public override void OnEnter()
    {
        
        backgrounds = GameObject.Find("Backgrounds").transform;

        if (backgrounds != null)
        {
            Transform l_BackMonoscromo = backgrounds.FindChild("BackMonoscromo");

            if(l_BackMonoscromo != null)
            {
                l_BackMonoscromo.gameObject.SetActive(false);
            }

            Transform l_BackCheck = backgrounds.FindChild("BackCheck");

            if(l_BackCheck != null)
            {
                l_BackCheck.gameObject.SetActive(true);
            }
        }

        // Looked up before being deactivated below, while Find can still see them.
        player1 = GameObject.Find("Player1");
        player2 = GameObject.Find("Player2");

        Transform l_Canvas = GameObject.Find("Canvas").transform;

        if (l_Canvas != null)
        {
            Transform l_TextBalloon = l_Canvas.FindChild("TextBalloon");

            if (l_TextBalloon != null)
            {
                l_TextBalloon.gameObject.SetActive(false);
            }
        }



        Transform l_CheckJoysticks = GameObject.Find("CheckJoysticks").transform;

        if (l_CheckJoysticks != null)
        {
            l_CheckJoysticks.gameObject.SetActive(true);

            controller1 = l_CheckJoysticks.FindChild("Controller1").gameObject;
            controller2 = l_CheckJoysticks.FindChild("Controller2").gameObject;
            controller3 = l_CheckJoysticks.FindChild("Controller3").gameObject;
            controller4 = l_CheckJoysticks.FindChild("Controller4").gameObject;
        }


        if(player1 != null)
        {
            player1.SetActive(false);
        }

        if (player2 != null)
        {
            player2.SetActive(false);
        }
    }

    public override void OnExit()
    {       
        Transform l_Canvas = GameObject.Find("Canvas").transform;

        if (l_Canvas != null)
        {
            Transform l_CheckJoysticks = l_Canvas.FindChild("CheckJoysticks");

            if (l_CheckJoysticks != null)
            {
                l_CheckJoysticks.gameObject.SetActive(false);
            }
        }

        if (player1 != null)
        {
            player1.SetActive(true);
        }

        if (player2 != null)
        {
            player2.SetActive(true);
        }
    }

    public override void Update(float i_DeltaTime)
    {        
        // Recomputed every frame from the held state, so an icon disappears as soon as its button
        // is released.
        controller1Visible = Input.GetButton("P1_Jump") ? true : false;
        controller2Visible = Input.GetButton("P2_Jump") ? true : false;
        controller3Visible = Input.GetButton("P3_Jump") ? true : false;
        controller4Visible = Input.GetButton("P4_Jump") ? true : false;

        if (controller1 != null)
        {
            controller1.SetActive(controller1Visible);
        }

        if (controller2 != null)
        {
            controller2.SetActive(controller2Visible);
        }

        if (controller3 != null)
        {
            controller3.SetActive(controller3Visible);
        }

        if (controller4 != null)
        {
            controller4.SetActive(controller4Visible);
        }
    }

    public override string DoTransitions()
    {
        // GetButtonDown is true only on the frame of the press, so a Start button held down from
        // before does not trigger this.
        if (Input.GetButtonDown("P1_Start") || Input.GetButtonDown("P2_Start") || Input.GetButtonDown("P3_Start") || Input.GetButtonDown("P4_Start"))         
        {
            return "FourthDialogState"; 
        }

        return "#NO";
    }
}
