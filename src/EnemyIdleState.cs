/*
 * Each Reason call consumes at most one pending signal, and the open flag takes priority over the
 * first search; the entry, exit and Act hooks do nothing here.
 */
using UnityEngine;
public class EnemyIdleState : FSMState
{
    private GameObject player;

    public EnemyIdleState()
    {
        stateID = StateID.EnemyIdle;
    }

    public override void DoBeforeEntering()
    {

    }

    public override void DoBeforeLeaving()
    {

    }

    public override void Reason(GameObject player)
    {
        this.player = player;

        if (openKey)
        {
            // The inherited flag is cleared before the transition, so one set flag triggers one
            // move.
            openKey = false;
            player.GetComponent<EnemyController>().SetTransition(Transition.EnemyMoving);
            return;
        }
        if(player.GetComponent<EnemyController>().FirstSearch)
        {
            // The mark is cleared before SearchAgain is called, so the restart happens once rather
            // than on every later Reason call.
            player.GetComponent<EnemyController>().FirstSearch = false;
            player.GetComponent<EnemyController>().SearchAgain();
        }
    }

    public override void Act(GameObject player)
    {

    }
}
