using UnityEngine;
using Utility;
/// <summary>
/// Base of the movements that Charactor's state machine runs. Each one drives the animal's
/// NavMeshAgent and names the state that follows its Success.
/// </summary>
public class NavMeshMovement
{
    public GameObject gameObject;
    public float speed;
    public float angularSpeed;
    public float arriveDistance = 0.2f;     //How close to the destination counts as arrived
    protected NavMeshAgent navMeshAgent;
    private CTRL.Charactor.State nextState;

    public NavMeshMovement(GameObject gameObject, float speed, float angularSpeed, CTRL.Charactor.State nextState)
    {
        this.gameObject = gameObject;
        this.speed = speed;
        this.angularSpeed = angularSpeed;
        this.nextState = nextState;
        navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
    }
    public virtual void OnStart()
    {
        navMeshAgent.speed = speed;
        navMeshAgent.angularSpeed = angularSpeed;
        navMeshAgent.Resume();
    }
    public virtual MovementUtility.State OnUpdate()
    {
        return MovementUtility.State.Running;
    }
    public virtual void OnEnd()
    {
        navMeshAgent.Stop();
    }
    public virtual void OnReset()
    {
        speed = 0;
        angularSpeed = 0;
        arriveDistance = 0.2f;
    }
    public CTRL.Charactor.State GetNextMovement()
    {
        return nextState;
    }
    public bool SetDestination(Vector3 target)
    {
        return navMeshAgent.SetDestination(target);
    }
    /// <summary>
    /// Arrived once no path is pending and the rest of the way is within the agent's stopping
    /// distance plus arriveDistance.
    /// </summary>
    public bool IsArrived()
    {
        return !navMeshAgent.pathPending && navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance + arriveDistance;
    }
    public Vector3 Velocity()
    {
        return navMeshAgent.velocity;
    }
}
