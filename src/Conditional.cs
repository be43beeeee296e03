using UnityEngine;
using Utility;
/// <summary>
/// A check that a movement asks each tick: Success while it holds, Failure otherwise.
/// </summary>
[System.Serializable]
public class Conditional
{
    protected Transform transform;

    public virtual void OnStart(Transform transform)
    {
        this.transform = transform;
    }
    public virtual MovementUtility.State OnUpdate()
    {
        return MovementUtility.State.Success;
    }
}
