/*
 * Each tick hands the turning to the rotate object and waits on its result. Distance is checked
 * only after that reports Success, so an animal still turning never strikes. Success follows
 * either way, so a target out of range ends the movement with no strike.
 */
using UnityEngine;
using System;
using Utility;
/// <summary>
/// Stands and turns to face the target; once facing it, strikes if the target is within
/// attackRange, then Success.
/// </summary>
public class Attack : NavMeshMovement
{
    public float attackRange;
    public GameObject target;
    public RotateTowards rotate;
    public Action attack;

    public Attack(GameObject gameObject, float speed, float angularSpeed, CTRL.Charactor.State nextState, float attackRange, GameObject target, RotateTowards rotate, Action attack) :
        base(gameObject, speed, angularSpeed, nextState)
    {
        this.attackRange = attackRange;
        this.target = target;
        this.rotate = rotate;
        this.attack = attack;
    }
    public override void OnStart()
    {
        base.OnStart();
        // base.OnStart resumes the agent, so it is stopped again here to keep the animal in place
        // while it turns.
        navMeshAgent.Stop();
    }
    public override MovementUtility.State OnUpdate()
    {
        if (rotate.OnUpdate(gameObject.transform, target.transform.position) != MovementUtility.State.Success)
        {
            return MovementUtility.State.Running;
        }
        if (Vector3.Magnitude(gameObject.transform.position - target.transform.position) <= attackRange)
        {
            attack();
        }
        return MovementUtility.State.Success;
    }
}
