using UnityEngine;

/// <summary>
/// On the city's parking and bridge colliders: the camera eases down while the vehicle is inside.
/// </summary>
public class ParkingAreaTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.CompareTag("Player"))
			Camera.main.SendMessage("BringDownCamera", true);
	}

	void OnTriggerExit(Collider coll)
	{
		if (coll.gameObject.CompareTag("Player"))
			Camera.main.SendMessage("BringDownCamera", false);
	}
}
