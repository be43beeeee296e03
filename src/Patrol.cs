using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Walks the animal between waypoints and pauses at each one for waypointPauseDuration. Waypoints
/// are taken either in list order or at random.
/// </summary>
public class Patrol : NavMeshMovement
{
    //특정 정찰 경로가 있으면 그곳을 자동으로 순찰
    //경로의 정보를 가지고 있을 변수가 필요
    //현재 경로의 정보를 담을 변수가 필요죠, 어디를 가야하는지 정보가 필요
    public List<GameObject> waypoints;      //waypoints is a public list of all the game objects that are waypoints
    public float waypointPauseDuration;     //The amount of time that the character should wait when arriving at a waypoint
    private float waypointReachedTime;      //The time that the character reached the waypoint,
    private int waypointIndex;              //The index of the current waypoint that is being targeted
    public bool randomPatrol;               //Should the waypoint be randomly selected?
    private Animator animator;
    public GameObject targetGameObject;    //The GameObject that contains the variables
    public string paramaterName;           //The name of the parameter to change on the animator.
    private GameObject prevGameObject;     //The previous GameObject that contains the variables (if the targetGameObject has changed).
    public float WalkfloatValue;           //The value of the animator parameter when walking
    public float PausefloatValue;          //The value of the animator parameter when pausing

    public Patrol(GameObject gameObject, float speed, float angularSpeed, CTRL.Charactor.State nexState):base(gameObject, speed, angularSpeed, nexState)
    {
    }
    public override void OnReset()
    {
        base.OnReset();
        randomPatrol = false;
        waypointPauseDuration = 0;
        waypoints = null;
    }
    public override void OnStart()
    {
        base.OnStart();
        GameObject go = GetDefaultGameObject(targetGameObject);
        // The Animator is looked up again only when the source object changes. A null
        // targetGameObject falls back to this object.
        if (go != prevGameObject) {
            animator = go.GetComponent<Animator>();
            prevGameObject = go;
        }
        //가장 가까운 경유지를 찾아서 설정
        float magnitude = Mathf.Infinity;
        // Patrol starts at the nearest waypoint, not at index 0. With an empty list the index is
        // left as it was.
        for(int i = 0; i < waypoints.Count; i++)
        {
            float distance = Vector3.Magnitude(gameObject.transform.position - waypoints[i].transform.position);
            if (distance < magnitude)
            {
                magnitude = distance;
                waypointIndex = i;
            }
        }
        // The value -waypointPauseDuration means "arrived but the pause has not started yet", and
        // OnUpdate compares against it.
        waypointReachedTime = -waypointPauseDuration;
        //일단 목적지를 세팅합니다.
        SetDestination( Target()) ;
    }
    private GameObject GetDefaultGameObject(GameObject go)
    {
        if(go == null)
        {
            go = this.gameObject;
        }
        return go;
    }
    public override Utility.MovementUtility.State OnUpdate()
    {
        if (IsArrived())
        {
            // On the first tick after arrival, record the time once and switch the animator to the
            // pause value.
            if (waypointReachedTime == -waypointPauseDuration)
            {
                waypointReachedTime = Time.time;
                animator.SetFloat(paramaterName, PausefloatValue);
            }
            if (waypointReachedTime + waypointPauseDuration <= Time.time)
            {
                // Random mode picks any other waypoint. Ordered mode wraps around, e.g. with 4
                // waypoints index 3 goes to 0; with none the index stays 0.
                if (randomPatrol)
                {
                    if(waypoints.Count <= 1)
                    {
                        waypointIndex = 0;
                    }
                    else
                    {
                        //랜덤하게 정하되 현재 위치는 제외
                        while (true)
                        {
                            // This loop ends only when there are at least two waypoints, which the
                            // Count <= 1 branch ensures. The current index is never picked twice
                            // in a row.
                            int random = Random.Range(0, waypoints.Count);
                            if (random != waypointIndex)
                            {
                                waypointIndex = random;
                                break;
                            }
                        }
                    }
                }
                else { waypointIndex = (waypointIndex + 1) % Mathf.Max(waypoints.Count, 1); }
                animator.SetFloat(paramaterName, WalkfloatValue);
                SetDestination(Target());
                // Reset the marker so the pause starts over at the next waypoint.
                waypointReachedTime = -waypointPauseDuration;
            }
        }
        return Utility.MovementUtility.State.Running;
    }
    private Vector3 Target()
    {
        // An index past the end of the list, including any index on an empty list, targets the
        // animal's own position, so it stays put.
        if (waypointIndex >= waypoints.Count)
        {
            return gameObject.transform.position;
        }
        return waypoints[waypointIndex].transform.position;
    }
}
