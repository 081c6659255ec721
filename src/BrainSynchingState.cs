/*
 * Shows a brain effect for a fixed five seconds, then hands off to the stat screen. OnEnter clears
 * the tutorial player, backdrop and text balloon, then spawns the prefab. Update counts time and
 * removes the spawned copy once five seconds have passed. From that same moment DoTransitions
 * returns "ShowStatState", and "#NO" before it.
 */
using UnityEngine;

public class BrainSynchingState : State
{
    // Brain prefab
    private GameObject Brains;
    /// <summary>
    /// Prefab given to the constructor; Brains holds the copy made from it, or stays null when no
    /// prefab was passed.
    /// </summary>
    private GameObject p_Brains;

    // Time in seconds
    private float _Time = 5.0f;
    // Elapsed time
    private float _ElapsedTime;

    public BrainSynchingState(string i_Id, GameObject i_p_Brains)
        : base(i_Id)
    {
        p_Brains = i_p_Brains;
    }

    public override void OnEnter()
    {

        GameObject playerTutorial = GameObject.Find("Player1");

        if (playerTutorial != null)
        {
            GameObject.Destroy(playerTutorial);        
        }

        GameObject l_BackTutorial = GameObject.Find("BackTutorial");

        if (l_BackTutorial != null)
        {
            GameObject.Destroy(l_BackTutorial);
        }        

        Transform l_Canvas = GameObject.Find("Canvas").transform;

        if (l_Canvas != null)
        {
            Transform l_TextBalloon = l_Canvas.FindChild("TextBalloon");

            if (l_TextBalloon != null)
            {
                Transform l_AButton = l_TextBalloon.FindChild("AButton");

                if (l_AButton != null)
                {
                    // Hidden at once because Destroy on the balloon only takes effect at the end
                    // of the frame.
                    l_AButton.gameObject.SetActive(false);
                }

                GameObject.Destroy(l_TextBalloon.gameObject);
            }            
        }

        if (p_Brains != null)
        {
            Brains = GameObject.Instantiate(p_Brains);            
        }
    }

    public override void OnExit()
    {
    }

    public override void Update(float i_DeltaTime)
    {
        _ElapsedTime += i_DeltaTime;

        // Same test as DoTransitions, so the copy goes on the frame the state starts returning its
        // next id.
        if (_ElapsedTime >= _Time)
        {
            if (Brains != null)
            {
                GameObject.Destroy(Brains);
            }           
        }
    }

    public override string DoTransitions()
    {
        if (_ElapsedTime >= _Time)
        {
            return "ShowStatState";
        }

        return "#NO";
    }
}
