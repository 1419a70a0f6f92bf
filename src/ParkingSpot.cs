using UnityEngine;



/// <summary>
/// This class counts the parking points of the vehicle inside the parking spot and
/// reports the parked state to the GUI camera.
/// </summary>
public class ParkingSpot : MonoBehaviour 
{
	/// <summary>
	/// Not reset in Start, so the count carries over if this component is re-enabled without
	/// reloading.
	/// </summary>
	int ParkingPoints;		//Keeps Count of Parking Points i.e 4
	
	public static bool IsParked;

	void Start () 
	{
		// Static, so it is shared by every spot and must be cleared when the level starts.
		IsParked = false;
	}
	
	void OnTriggerEnter(Collider coll)					//On any Collider enter the parking points tag colider in Parking spot
	{
		if (coll.gameObject.CompareTag("ParkingPoints"))
		{
			tk2dCamera.Instance.SendMessage ("ShowParkingGearTutorial");
			// Each corner marker adds one on entry; exits subtract, so the count tracks how many
			// are inside right now.
			ParkingPoints++;								//Increment Counter
			// Only the fourth corner entering sets the parked state; a fifth tagged collider would
			// push it past 4 and it would not fire again.
			if (ParkingPoints == 4)			//Check If all ParkingPoints are inside i.e 4
			{
				IsParked = true;				//Player is Parked
				tk2dCamera.Instance.SendMessage("BlinkParkText", true);							//Blink Parking on GUI if 4 are inside
			}
		}
	}
	
	void OnTriggerExit(Collider coll)					//On any Collider exit the parking points tag colider in Parking spot
	{
		if (coll.gameObject.CompareTag("ParkingPoints"))
		{
			ParkingPoints--;							//Decrement Counter
			// Any single corner leaving clears the parked state, even though the other three are
			// still in.
			IsParked = false;							//Player has not Parked if any point is outside
			tk2dCamera.Instance.SendMessage("BlinkParkText", false);								//Stop Blinking Parking on GUI
		}
	}
}
