/// <summary>
/// One state of a pushdown state machine. OnEnter with user data falls back to the plain OnEnter.
/// </summary>
[System.Serializable]
public class FSMState {

	public virtual void OnEnter ()
	{
	}

	public virtual void OnEnter (object userData)
	{
		OnEnter();
	}

	public virtual void OnUpdate ()
	{
	}

	public virtual void Reason ()
	{
	}

	public virtual void OnExit ()
	{
	}
}
