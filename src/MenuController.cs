/*
 * Builds the menu's state machine in Start and ticks it once per frame. Each state's id is the
 * string other states return from DoTransitions. An id here and the names returned there must
 * match exactly, or the FSM stays where it is. The machine begins in FirstDialogState.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public GameObject BrainsAnimationPrefab;
    private FSM fsm;

    public MenuController()
    {
    }

    private void Start ()
    {
        fsm = new FSM();

        FirstDialogState firstDialog    = new FirstDialogState( "FirstDialogState" );
        SecondDialogState secondDialog  = new SecondDialogState( "SecondDialogState" );
        ThirdDialogState thirdDialog    = new ThirdDialogState( "ThirdDialogState" );
        CheckJoysticksState checkJoysticks = new CheckJoysticksState( "CheckJoysticksState" );
        FourthDialogState fourthDialog  = new FourthDialogState( "FourthDialogState" );
        CountdownState countdown        = new CountdownState( "CountdownState" );
        WaitForAButtonState waitForA    = new WaitForAButtonState( "WaitForAButtonState" );
        // This state also gets the prefab assigned in the Inspector.
        BrainSynchingState brainSyncing = new BrainSynchingState( "BrainSynchingState", BrainsAnimationPrefab );
        ShowStatState showStat          = new ShowStatState( "ShowStatState" );

        fsm.AddState( firstDialog );
        fsm.AddState( secondDialog );
        fsm.AddState( thirdDialog );
        fsm.AddState( checkJoysticks );
        fsm.AddState( fourthDialog );
        fsm.AddState( countdown );
        fsm.AddState( waitForA );
        fsm.AddState( brainSyncing );
        fsm.AddState( showStat );

        fsm.SetState( "FirstDialogState" );
    }

    private void Update ()
    {
        // The shown dialog states time their text with this delta.
        fsm.Update( Time.deltaTime );
    }
}
