/*
 * OnStart resets the count and picks the first point. Each tick asks the condition first, then
 * replaces the point once wanderRate seconds pass or the agent arrives.
 */
using UnityEngine;
using System;
using Utility;
/// <summary>
/// Walks to a random point within wanderDistance, choosing a new one every wanderRate seconds;
/// after targetCount points, Success. Seeing the target calls the action, as Idle does.
/// </summary>
public class Wander : NavMeshMovement
{
    public float wanderDistance;
    public float wanderRate;
    public int targetCount = 3;
    public Conditional cansee;
    public Action canseeSuccess;
    private float lastTargetTime;
    private int targets;

    public Wander(GameObject gameObject, float speed, float angularSpeed, CTRL.Charactor.State nextState, float wanderDistance, float wanderRate,
        Conditional condition, Action action) :
        base(gameObject, speed, angularSpeed, nextState)
    {
        this.wanderDistance = wanderDistance;
        this.wanderRate = wanderRate;
        this.cansee = condition;
        this.canseeSuccess = action;
    }
    public override void OnStart()
    {
        base.OnStart();
        targets = 0;
        NewTarget();
    }
    public override MovementUtility.State OnUpdate()
    {
        if (cansee.OnUpdate() == MovementUtility.State.Success)
        {
            canseeSuccess();
            return MovementUtility.State.Running;
        }
        if (Time.time - lastTargetTime >= wanderRate || IsArrived())
        {
            // This runs before NewTarget increments, so with targetCount 3 all three points are
            // walked; the run ends at the timeout or arrival after the third.
            if (targets >= targetCount)
            {
                return MovementUtility.State.Success;
            }
            NewTarget();
        }
        return MovementUtility.State.Running;
    }
    private void NewTarget()
    {
        Vector3 point = UnityEngine.Random.insideUnitSphere * wanderDistance + gameObject.transform.position;
        NavMeshHit hit;
        // A sample within wanderDistance snaps the random point onto the mesh. If none is found,
        // the raw point is still used, and the timer and count advance either way.
        if (NavMesh.SamplePosition(point, out hit, wanderDistance, NavMesh.AllAreas))
        {
            point = hit.position;
        }
        SetDestination(point);
        lastTargetTime = Time.time;
        targets++;
    }
}
