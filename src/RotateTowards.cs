using UnityEngine;
using Utility;
/// <summary>
/// Turns an animal about its vertical axis toward a target, at most maxLookAtRotationDelta degrees
/// a second, and tells when it faces the target within rotationEpsilon degrees.
/// </summary>
[System.Serializable]
public class RotateTowards
{
    public float rotationEpsilon = 5;
    public float maxLookAtRotationDelta = 360;

    public MovementUtility.State OnUpdate(Transform transform, Vector3 targetPosition)
    {
        Vector3 direction = targetPosition - transform.position;
        direction.y = 0;
        if (direction.magnitude < 0.01f)
        {
            return MovementUtility.State.Success;
        }
        Quaternion target = Quaternion.LookRotation(direction);
        if (Quaternion.Angle(transform.rotation, target) < rotationEpsilon)
        {
            return MovementUtility.State.Success;
        }
        transform.rotation = Quaternion.RotateTowards(transform.rotation, target, maxLookAtRotationDelta * Time.deltaTime);
        return MovementUtility.State.Running;
    }
}
