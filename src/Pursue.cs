/*
 * Drives an agent toward where a target is predicted to be, as one state of the Charactor state
 * machine. Each update first asks the sight condition: on failure it runs the failure callback and
 * reports Failure, on arrival it reports Success, and otherwise it aims again. The prediction
 * pushes the target's movement since the last aim forward by a factor taken from distance and the
 * agent's own speed.
 */
using UnityEngine;
using System;
using Utility;
//에너미는 이제 아무리 못잡는 친구더라도 우리를 쫒아 오겠죠
public class Pursue : NavMeshMovement
{
    public GameObject target;               //NavMeshAgent에게 무었을 쫒게 할 것인가?
    public float targetDistPrediction = 20; //얼마나 멀리있는 목표까지 추측할 것인가
    public float targetDistPredictionMult = 20; //얼마나 많이 추측해볼 것인가?
    private Vector3 targetPosition;         //목표의 이전 위치


    //따라 갈때를 위한 값 추가..
    public Conditional cansee;
    public Action canseeFailure;


    public Pursue(GameObject gameObject, float speed, float angularSpeed, CTRL.Charactor.State nextState, GameObject target, float targetDistPrediction, float targetDistPredictionMult,
        Conditional condition, Action action) :
        base(gameObject, speed, angularSpeed,nextState)
    {
        this.target = target;
        this.targetDistPrediction = targetDistPrediction;
        this.targetDistPredictionMult = targetDistPredictionMult;
        this.cansee = condition;
        this.canseeFailure = action;

        // The sight condition is started once, when the object is built, with this agent's
        // transform.
        cansee.OnStart(this.gameObject.transform);
    }
    public override void OnReset()
    {
        base.OnReset();
        targetDistPrediction = 20;
        targetDistPredictionMult = 1;
        target = null;
    }
    public override void OnEnd()
    {
        base.OnEnd();
    }
    public override void OnStart()
    {
        // Seeds the previous position so the first Target call has a point to measure the target's
        // movement from.
        targetPosition = target.transform.position;
        targetPosition.y = 0;
        SetDestination(Target());
        base.OnStart();
    }
    public override Utility.MovementUtility.State OnUpdate()
    {
        //목표가 보이지 않으면 실패
        if (cansee.OnUpdate() == MovementUtility.State.Failure)
        {
            // 실패
            if(canseeFailure != null)
            {
                canseeFailure();
            }
            return Utility.MovementUtility.State.Failure;
        }
        //우리가 가는 곳에 도착을 했는지 항상 체크
        if (IsArrived())
        {
            return Utility.MovementUtility.State.Success;
        }
        SetDestination(Target());
        return Utility.MovementUtility.State.Running;
    }

    private Vector3 targetVector;
    private NavMeshHit hit;
    private Vector3 Target()
    {
        targetVector = target.transform.position - gameObject.transform.position;
        targetVector.y = 0;
        float distanceToTarget = targetVector.magnitude;
        float speed = Velocity().magnitude;

        float targetDist = 0;
        // A slow agent uses the fixed prediction. With distance 40 and targetDistPrediction 10, a
        // speed of 3 is at or below 4, so targetDist is 10. A speed of 8 gives 40/8*mult, which is
        // 5 when mult is 1. A speed of 0 always takes this branch, so the division below never
        // divides by zero.
        if (speed <= (distanceToTarget / targetDistPrediction))
        {
            targetDist = targetDistPrediction;
        }
        else
        {
            targetDist = distanceToTarget / speed * targetDistPredictionMult;
        }
        Vector3 prevTargetPosition = targetPosition;
        targetPosition = target.transform.position;
        // The target's movement since the last call is scaled by targetDist, so a move of (1,0,0)
        // with targetDist 5 aims 5 units ahead of it.
        targetVector = targetPosition + ((targetPosition - prevTargetPosition) * targetDist);
        // The height is sampled from the active terrain at the predicted point, so a terrain must
        // be active.
        targetVector.y = Terrain.activeTerrain.SampleHeight(targetVector);
        return targetVector;
    }
}
