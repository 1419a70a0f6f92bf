using UnityEngine;

/// <summary>
/// On each ambulance checkpoint. Only the current checkpoint is active, so the vehicle reaching it
/// tells the camera that it is collected.
/// </summary>
public class CheckpointTrigger : MonoBehaviour
{
	void OnTriggerEnter(Collider coll)
	{
		if (coll.gameObject.CompareTag("Player"))
			Camera.main.SendMessage("CheckPointCollected");
	}
}
