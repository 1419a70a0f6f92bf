using UnityEngine;

public class SteeringWheel : MonoBehaviour {
	/// <summary>
	/// Start overwrites both statics with 270, so the 90 here only applies before any instance has
	/// started.
	/// </summary>
	static int rotAngle = 90;
	static float ONE_UPON_ROTANGLE = 1f / rotAngle;

	private 	float firstAngle;
	private 	float myFirstAngle;
	private 	float previousAngle;
	private 	float angleSum;
	bool stoppedBlinking;
	public static bool IsTouchingSteering;

	public Camera HUDCam;
	public static bool IsOverSteering;
	int FingerID;

	public static float SteeringRotation; // Use this variable to get the steering rot of the tyres based on this one

	// Use this for initialization
	void Start () 
	{
		rotAngle = 270;
		ONE_UPON_ROTANGLE = 1f / rotAngle;
		// Enable the input leaving the ray. Otherwise, it will have count count 2 which is bad for steering wheel
		Input.simulateMouseWithTouches = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		CheckWheel();
		// Over-steering means more than 100 of the possible 270 degrees either way.
		if(Mathf.Abs(angleSum) > 100)
		{
			IsOverSteering = true;
		}
		else
			IsOverSteering = false;
	}

	void CheckMouseWheel()
	{
		// On mouse held
		if (Input.GetMouseButton(0)) 
		{
			RaycastHit hit;						// Ray Cast Component
			Ray ray = HUDCam.ScreenPointToRay(Input.mousePosition);		// Cast Ray on hit the Wheel set in th emenu scene
			if (Physics.Raycast(ray, out hit))	// Cast the ray
			{
				if (hit.collider.gameObject.layer == 10)	// If the Ray Cast touches the Steering Wheel Game Object
				{
					IsTouchingSteering = true;
					if (Vector3.Distance (hit.point, transform.position) > .02f)  // Eliminating Steering Jitters FML
					{
						if (firstAngle == 0) 
						{	// Extract the Angle on the first frame of the wheel call and make it the base
							myFirstAngle = transform.eulerAngles.z;
							firstAngle = Mathf.Atan2 (hit.point.x - transform.position.x, hit.point.y - transform.position.y) * Mathf.Rad2Deg;
							// Atan2 gives -180 to 180; adding 360 and taking the remainder gives 0
							// to 360, e.g. -30 becomes 330.
							previousAngle = ((360f + firstAngle) % 360);	// To Convert from 180 <-> -180 format to 0-360 format
						} 
						else
						{
							// Cast a ray in the next frame and check the new angle. If its out of <-rotAngle, rotAngle>, clamp the the min, max values
							float temp 	= (360f + Mathf.Atan2 (hit.point.x - transform.position.x, hit.point.y - transform.position.y) * Mathf.Rad2Deg) % 360;
							// A jump over 300 means crossing 0/360, e.g. 355 to 5 adds 360 + 5 -
							// 355 = 10; the opposite crossing, 5 to 355, adds 355 - 5 - 360 = -10.
							if(Mathf.Abs(temp - previousAngle) > 300)		// For Tweakings like 5 -> 355,  or 355 -> 5
							{
								if(temp - previousAngle < 0)
								{
									angleSum +=  360 + temp - previousAngle; 
								}
								else
								{
									angleSum += temp - previousAngle - 360;
								}
							}
							else
							{
								angleSum += temp - previousAngle;
							}
							
							// Clamped to plus or minus rotAngle, so 270 degrees each way after
							// Start.
							angleSum 	 = Mathf.Clamp (angleSum , -rotAngle, rotAngle);
							previousAngle= temp;
						}
					}
				}
			}
		} 
		else	// If User stopped touching it, 
		{
			firstAngle    = 0;			// Reset all the angle calculations
			previousAngle = 0;
			// Decays by 20% a frame after release rather than snapping back to centre.
			angleSum	 *= .8f;		// Makes the Steering wheel steering rotation a bit Lazy instead of a hard change between the Angles. Also now, prevents the Steering wheel to be back in its base before full turn
			IsTouchingSteering = false;
			if(Mathf.Abs(angleSum) < 1)
			{
				angleSum = 0;
			}
		}
		// Normalised to -1..1, e.g. 135 / 270 = 0.5.
		SteeringRotation = angleSum * ONE_UPON_ROTANGLE;	// Angle / rotAngle
		// Negated so turning right gives a clockwise Z rotation on screen.
		transform.eulerAngles = new Vector3 (0, 0, -angleSum);
	}

	void CheckWheel()
	{
		RaycastHit hit;
		Touch touch;
		// Any touch that hits layer 10 counts, whichever object carries it; the name passed in is
		// not used.
		if(isGameObjectTouched(this.name, out touch, out hit))
		{
			IsTouchingSteering = true;
			FingerID = touch.fingerId;
			// A first angle of exactly 0 is treated as a new grab, so a touch straight above the
			// centre restarts the base each frame.
			if(firstAngle == 0)
			{
				myFirstAngle = transform.eulerAngles.z;
				firstAngle = Mathf.Atan2(hit.point.x - transform.position.x, hit.point.y-transform.position.y) * Mathf.Rad2Deg; // Mirror applied to vertical y axis
				previousAngle = ((360f + firstAngle) % 360);	// To Convert from 180 <-> -180 format to 0-360 format
			}
			else
			{
				float temp = (360f + Mathf.Atan2 (hit.point.x - transform.position.x, hit.point.y - transform.position.y) * Mathf.Rad2Deg) % 360;
				if(Mathf.Abs(temp - previousAngle) > 300)		// For Tweakings like 5 -> 355,  or 355 -> 5
				{
					if(temp - previousAngle < 0)
					{
						angleSum +=  360 + temp - previousAngle; 
					}
					else
					{
						angleSum += temp - previousAngle - 360;
					}
				}
				else
				{
					angleSum += temp - previousAngle;
				}
				angleSum 	 = Mathf.Clamp (angleSum , -rotAngle, rotAngle);
				previousAngle= temp;
			}
		}
		else
		{
			// If the finger that was steering is still down, though off the wheel, the current
			// angle is held instead of decaying.
			foreach(Touch tapTouch in Input.touches)
			{
				if(FingerID == tapTouch.fingerId) // If player is still holding the finger on it
					return;
			}
			IsTouchingSteering = false;
			firstAngle    = 0;			// Reset all the angle calculations
			previousAngle = 0;
			// Decays by 15% a frame after release; under 1 degree it snaps to 0 so it settles.
			angleSum	 *= .85f;		// Makes the Steering wheel steering rotation a bit Lazy instead of a hard change between the Angles. Also now, prevents the Steering wheel to be back in its base before full turn
			// So smooth when, next < prev.  turn 20, turn 18, turn 16, turn 14 instead if it were 16 from 20, the steering would have been back to 0 (Only roomm for error)
			if(Mathf.Abs(angleSum) < 1)
			{
				angleSum = 0;
			}
			// -1 matches no touch, so a new finger is needed to steer again.
			FingerID = -1;
		}
		SteeringRotation = angleSum * ONE_UPON_ROTANGLE;	// Angle / rotAngle
		transform.eulerAngles = new Vector3 (0, 0, -angleSum);
	}

	// Check for Steering Wheel Tap
	bool isGameObjectTouched(string objName, out Touch touchInfo, out RaycastHit hitInfo) 
	{
		int count = Input.touchCount;
		// The first touch that hits layer 10 wins; later touches are not checked.
		for (int i = 0; i < count; i++ ) 
		{
			Touch touch = Input.GetTouch(i);
			Vector2 pos = touch.position;
			Ray ray = HUDCam.ScreenPointToRay(pos);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) 
			{
				if (hit.collider.gameObject.layer == 10) 
				{
					touchInfo = touch;
					hitInfo = hit;
					return true;
				}
			}
		}
		
		// Out parameters must be set; these defaults mean nothing was hit.
		touchInfo = new Touch ();
		hitInfo = new RaycastHit ();
		return false;
	}
}
