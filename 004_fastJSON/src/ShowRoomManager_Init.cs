/*
 * Initial state with no behaviour of its own; its first Reason call switches the parent to the
 * default state.
 */
using UnityEngine;

[System.Serializable]
public class ShowRoomManager_Init : FSMState {
	[System.NonSerialized] public ShowRoomManager parent;
	
	public override void OnEnter ()
	{
	}
	
	public override void OnUpdate ()
	{
	}
	
	public override void Reason ()
	{
		parent.GoToState(parent.stateDefault);
	}
	
	public override void OnExit ()
	{
	}
}
