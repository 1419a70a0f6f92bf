using UnityEngine;

/// <summary>
/// The ambulance's lights on a vehicle's AmbLights child: they flash in turn while started.
/// </summary>
public class AmbLights : MonoBehaviour
{
	public Light[] Lights;

	void StartAmbulance()
	{
		InvokeRepeating("Flash", 0f, 0.3f);
	}

	void StopAmbulance()
	{
		CancelInvoke("Flash");
		foreach (Light L in Lights)
			L.enabled = false;
	}

	void Flash()
	{
		foreach (Light L in Lights)
			L.enabled = !L.enabled;
	}
}
