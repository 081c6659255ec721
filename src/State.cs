/// <summary>
/// Base for FSM states, keyed by Id; DoTransitions returns the next state's id, or "#NO" to stay.
/// </summary>
public abstract class State
{
    private string _Id;

    // Constructor
    public State( string i_Id )
    {
        _Id = i_Id;
    }

    // Getters
    public string Id { get { return _Id; } }

    // Methods
    public abstract void OnEnter();
    public abstract void Update( float i_DeltaTime );
    public abstract void OnExit();
    public abstract string DoTransitions();
}
