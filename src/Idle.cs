using UnityEngine;
using System;
using Utility;
/// <summary>
/// Stands still for idleDuration seconds, then Success. Seeing the target calls the action, which
/// chooses the next state.
/// </summary>
public class Idle : NavMeshMovement
{
    public float idleDuration = 2;
    public Conditional cansee;
    public Action canseeSuccess;
    private float startTime = -1;           //-1 until the first tick, since the first Idle gets no OnStart

    public Idle(GameObject gameObject, float speed, float angularSpeed, CTRL.Charactor.State nextState, Conditional condition, Action action) :
        base(gameObject, speed, angularSpeed, nextState)
    {
        this.cansee = condition;
        this.canseeSuccess = action;
    }
    public override void OnStart()
    {
        base.OnStart();
        navMeshAgent.Stop();
        startTime = Time.time;
    }
    public override void OnEnd()
    {
        base.OnEnd();
        startTime = -1;
    }
    public override MovementUtility.State OnUpdate()
    {
        if (startTime < 0)
        {
            startTime = Time.time;
        }
        if (cansee.OnUpdate() == MovementUtility.State.Success)
        {
            // The action changes the state, so this movement only reports Running.
            canseeSuccess();
            return MovementUtility.State.Running;
        }
        if (Time.time - startTime >= idleDuration)
        {
            return MovementUtility.State.Success;
        }
        return MovementUtility.State.Running;
    }
}
