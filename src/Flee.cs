/*
 * Each tick measures the straight-line distance to the target. Until that exceeds fleedDistance,
 * the destination is recomputed through Target, so the escape path bends as the target moves.
 */
using UnityEngine;
using Utility;
/// <summary>
/// Runs straight away from the target, aiming lookAheadDistance ahead each tick; Success once
/// fleedDistance away.
/// </summary>
public class Flee : NavMeshMovement
{
    public float fleedDistance;
    public float lookAheadDistance;
    public GameObject target;

    public Flee(GameObject gameObject, float speed, float angularSpeed, CTRL.Charactor.State nextState, float fleedDistance, float lookAheadDistance, GameObject target) :
        base(gameObject, speed, angularSpeed, nextState)
    {
        this.fleedDistance = fleedDistance;
        this.lookAheadDistance = lookAheadDistance;
        this.target = target;
    }
    public override void OnStart()
    {
        base.OnStart();
        SetDestination(Target());
    }
    public override MovementUtility.State OnUpdate()
    {
        if (Vector3.Magnitude(gameObject.transform.position - target.transform.position) > fleedDistance)
        {
            return MovementUtility.State.Success;
        }
        SetDestination(Target());
        return MovementUtility.State.Running;
    }
    private Vector3 Target()
    {
        // The height is dropped so the aim stays level. With the animal at (0,0,0), the target at
        // (3,2,4) and lookAheadDistance 5, away becomes (-3,0,-4), normalized (-0.6,0,-0.8), and
        // the aim is (-3,0,-4).
        Vector3 away = gameObject.transform.position - target.transform.position;
        away.y = 0;
        return gameObject.transform.position + away.normalized * lookAheadDistance;
    }
}
