using UnityEngine;
using Utility;
/// <summary>
/// Success while the object tagged targetTag is within viewDistance and within half of
/// fieldOfViewAngle of the animal's forward direction.
/// </summary>
[System.Serializable]
public class CanSeeObject : Conditional
{
    public string targetTag = "Player";
    public float fieldOfViewAngle = 90;
    public float viewDistance = 15;

    public override MovementUtility.State OnUpdate()
    {
        GameObject target = GameObject.FindWithTag(targetTag);
        if (target == null)
        {
            return MovementUtility.State.Failure;
        }
        Vector3 direction = target.transform.position - transform.position;
        direction.y = 0;
        if (direction.magnitude < viewDistance && Vector3.Angle(transform.forward, direction) < fieldOfViewAngle * 0.5f)
        {
            return MovementUtility.State.Success;
        }
        return MovementUtility.State.Failure;
    }
}
