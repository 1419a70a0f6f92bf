using UnityEngine;

	///<summary>
	///This class stores all the checkpoints in the level.
	///</summary>
public class Checkpoints : MonoBehaviour {
		///Game objects array to store all the checkpoints.
	public GameObject[] CheckpointObjects;

}
