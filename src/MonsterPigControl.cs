/*
 * Builds a two-state FSM with an idle state and a chase state on Start, and on each physics step
 * lets the current state decide transitions and then act.
 */
using UnityEngine;

public class MonsterPigControl : MonoBehaviour
{
	public GameObject target;
	private FSMSystem fsm;

	public void SetTransition(Transition t) { fsm.PerformTransition(t); }

	public void Start()
	{
		MakeFSM();
	}

	public void FixedUpdate()
	{
		fsm.CurrentState.Reason(gameObject);
		fsm.CurrentState.Act(gameObject);
	}

	private void MakeFSM()
	{
		IdleState idle = new IdleState();
		ChasetargetState chase = new ChasetargetState();

		fsm = new FSMSystem();
		fsm.AddState(idle);
		fsm.AddState(chase);
	}
}
