/*
 * OnStart turns off the agent's steering rotation and sends it maxBackDistance behind its facing,
 * so it walks backward; OnEnd gives rotation back. Success comes from IsArrived.
 */
using UnityEngine;
using Utility;
/// <summary>
/// Backs away up to maxBackDistance, still facing forward; Success once there.
/// </summary>
public class MoveTowards : NavMeshMovement
{
    public float maxBackDistance;

    public MoveTowards(GameObject gameObject, float speed, float angularSpeed, CTRL.Charactor.State nextState, float maxBackDistance) :
        base(gameObject, speed, angularSpeed, nextState)
    {
        this.maxBackDistance = maxBackDistance;
    }
    public override void OnStart()
    {
        base.OnStart();
        navMeshAgent.updateRotation = false;
        // The point is fixed once at start and never recomputed while moving.
        SetDestination(gameObject.transform.position - gameObject.transform.forward * maxBackDistance);
    }
    public override void OnEnd()
    {
        base.OnEnd();
        navMeshAgent.updateRotation = true;
    }
    public override MovementUtility.State OnUpdate()
    {
        if (IsArrived())
        {
            return MovementUtility.State.Success;
        }
        return MovementUtility.State.Running;
    }
}
