/*
 * Idle player state: each Reason call checks two flags, requesting the FindPrincess transition or
 * restarting the search; entry, exit and Act do nothing.
 */
using UnityEngine;

public class IdleState:FSMState
{
    public IdleState()
    {
        stateID = StateID.PlayerIdle;
    }

    public override void DoBeforeEntering()
    {
    }

    public override void DoBeforeLeaving()
    {
    }

    public override void Reason(GameObject player)
    {
		if (openKey)
		{
			openKey =false;//重置会打开钥匙状态,禁止长时间处于闲置状态
			player.GetComponent<PlayerControl>().SetTransition(Transition.FindPrincess);
		}
		if (player.GetComponent<PlayerControl>().FirstSearch)
		{
			// Cleared before SearchAgain, so later Reason calls don't restart the search unless
			// FirstSearch is set again.
			player.GetComponent<PlayerControl>().FirstSearch=false;
			player.GetComponent<PlayerControl>().SearchAgain();
		}
    }

    public override void Act(GameObject player)
    {
    }
}
