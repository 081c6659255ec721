/*
 * Runs one active State at a time from a list of registered states, switching by string id. Each
 * Update ticks the current state and then asks it for a target id. "#NO" or the state's own id
 * keeps it; any other id is looked up and entered after the old state's OnExit.
 */
using System.Collections.Generic;

public class FSM
{
    private List< State > _States;
    private State _CurrentState;

    public FSM ()
    {
        _States = new List< State >();
    }

    // Getters
    public State CurrentState { get { return _CurrentState; } }

    // Methods
    public void AddState( State i_State )
    {
        _States.Add( i_State );
    }

    public void Clear()
    {
        _States.Clear();
    }

    public void Update ( float i_DeltaTime )
    {
        // Nothing runs until SetState has chosen a first state.
        if ( _CurrentState != null )
        {
            _CurrentState.Update( i_DeltaTime );
            string stateToCheck = _CurrentState.DoTransitions();
            if ( stateToCheck != "#NO" && stateToCheck != _CurrentState.Id )
            {
                SetState( stateToCheck );
            }
        }
    }

    /// <summary>
    /// An id with no registered state leaves the current state unchanged; with duplicate ids the
    /// first one added wins.
    /// </summary>
    public void SetState( string i_Id )
    {
        foreach ( State s in _States )
        {
            if ( s.Id == i_Id )
            {
                SetState( s );
                break;
            }
        }
    }

    private void SetState( State s )
    {
        if ( _CurrentState != null )
        {
            _CurrentState.OnExit();
        }

        _CurrentState = s;

        _CurrentState.OnEnter();
    }
}
