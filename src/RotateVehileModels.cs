using UnityEngine;

public class RotateVehileModels : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		// Turns 30 degrees per second around its own up axis, independent of frame rate.
		transform.RotateAround(transform.position,transform.up, Time.deltaTime * 30);
	}
}
