/*
 * Pauses a Spawner whose Area collider is inside this trigger and resumes it on exit; a
 * Dead-tagged body leaving the trigger is removed through DestroySelf.
 */
using UnityEngine;
using CTRL;


public class ActiveSpawnInRange : MonoBehaviour
{
    #region 주요 함수
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Area"))
        {
            other.gameObject.GetComponent<Spawner>().IsActive = false;
        }

    }
    void OnTriggerExit(Collider other)
    {

        if (other.gameObject.CompareTag("Area"))
        {
            other.gameObject.GetComponent<Spawner>().IsActive = true;
        }
        if (other.gameObject.CompareTag("Dead")) {
            
            other.GetComponent<Charactor>().DestroySelf();
            
        }
    }
    #endregion
}
