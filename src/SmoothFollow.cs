using UnityEngine;

/// <summary>
/// Keeps the camera behind its target at distance and height, turned by RotationY from the
/// target's yaw, and looking at the target.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;
    public float rotationDamping = 3f;
    public float RotationY;

    void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        // Only the yaw is damped; a higher rotationDamping follows the target's turns faster.
        float wantedRotationAngle = target.eulerAngles.y + RotationY;
        float currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, wantedRotationAngle, rotationDamping * Time.deltaTime);
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        Vector3 position = target.position - currentRotation * Vector3.forward * distance;
        position.y = target.position.y + height;
        transform.position = position;
        transform.LookAt(target);
    }
}
