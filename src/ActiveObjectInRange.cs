/*
 * Wakes enemies that come inside this trigger and puts them to sleep when they leave. An
 * Enemy-tagged collider gets its Charactor marked active and its NavMeshAgent and Animator
 * enabled, and exit turns all three off again.
 */
using UnityEngine;

public class ActiveObjectInRange : MonoBehaviour {
	
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            other.gameObject.GetComponent<CTRL.Charactor>().isActive = true;
			other.gameObject.GetComponent<NavMeshAgent>().enabled = true;
			other.gameObject.GetComponent<Animator>().enabled = true;
        }
    }
    /// <summary>
    /// Repeats the enter work every physics step while the enemy is inside, so the three stay on
    /// for as long as it is in range.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            other.gameObject.GetComponent<CTRL.Charactor>().isActive = true;
			other.gameObject.GetComponent<NavMeshAgent>().enabled = true;
			other.gameObject.GetComponent<Animator>().enabled = true;
        }
    }


    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == ("Enemy"))			
        {
			other.gameObject.GetComponent<CTRL.Charactor>().isActive = false;
			other.gameObject.GetComponent<NavMeshAgent>().enabled = false;
			other.gameObject.GetComponent<Animator>().enabled = false;
        }
    }
}
