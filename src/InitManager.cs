/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class InitManager : MonoBehaviour {

    void Start () {

    }
	
	void Update () {
	    
	}
}
