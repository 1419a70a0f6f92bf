using UnityEngine;



/// <summary>
/// This Class Allows the Wheels to retain their Rigidbody in Unity Game Engine, Because once the rigidbody falls
/// asleep which is once it comes to complete stop it does not fall asleep (freezes the vehicles in its place) thus
/// with constant physics hinge joint etc. with non sleeping wheels.
/// </summary>
public class RigidbodySleepPrevention : MonoBehaviour 
{
	public Transform[] ObjectsToBreak;				//Object to destroy on Crash

	public Transform[] Wheels;						//Wheels of Vehicle
	public WheelCollider[] WheelCollider;			//Wheel Collider in Order to Wheels
	
	void Start () 
	{
	}

	void FixedUpdate () 
	{
		Vector3 pos;				//Position of Wheels
		Quaternion quat;			//Rotation of Wheels
		// Wheels must be in the same order as WheelCollider and at least as long, or an index goes
		// out of range.
		for (int i = 0; i < WheelCollider.Length; i++) 			//Number of Wheels
		{
			// Done in FixedUpdate so the meshes follow the colliders on each physics step rather
			// than each rendered frame.
			WheelCollider[i].GetWorldPose(out pos, out quat);		//Retain Pos by getting the World Pos and Quart of Wheel Colliders
			Wheels[i].transform.position = pos;						//To Applying the Pos to Wheels Position	
			Wheels[i].transform.rotation = quat;					//To Applying the Quat to Wheels Position
		}
	}
	
}
