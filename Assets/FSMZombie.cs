/*
 * Builds a state machine with one attacking state at Start. Each frame the current state reasons
 * and then acts, with the zombie field as the target and this object as the mover.
 */
using UnityEngine;

public class FSMZombie : MonoBehaviour, IFSMSystem
{
    public GameObject zombie;

    private FSMSystem fsm;

    public void SetTransition(Transition t)
    {
        this.fsm.PerformTransition(t);
    }

    public void TransitionBack()
    {
    }

    void Start()
    {
        MakeFSM();
    }

    void Update()
    {
        fsm.CurrentState.Reason(zombie, gameObject);
        fsm.CurrentState.Act(zombie, gameObject);
    }

    void MakeFSM()
    {
        fsm = new FSMSystem();
        fsm.AddState(new FSMAttackingState());
    }
}
