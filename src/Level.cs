/*
 * Holds inspector-set total time, four star-named time thresholds and tutorial level objects;
 * Start does nothing.
 */
using UnityEngine;

public class Level : MonoBehaviour
{

	public int LevelTotalTime;
	public int TimeFor5Star;
	public int TimeFor4Star ;
	public int TimeFor3Star;
	public int TimeFor2Star;
	public GameObject[] TutorialLevels;
	// Use this for initialization
	void Start ()
	{
		
	}

}
