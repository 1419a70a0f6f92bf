/*
 * Animates a logo on start and swaps the city, pavement and road materials together by season from
 * three parallel arrays.
 */
using UnityEngine;
using Holoville.HOTween;

public class CompleteCity : MonoBehaviour {
	public GameObject NightModeLights;
	public Transform UDLogo;
	public tk2dSprite Sun;
	public MeshRenderer City;
	public MeshRenderer Pavement;
	public MeshRenderer Road;
	public Material[] CityMaterials;
	public Material[] PavementMaterials;
	public Material[] RoadMaterials;
	public tk2dSprite[] CityLines;
	public BoxCollider ParkingCollider;
	public BoxCollider BridgeCollider;

	// Use this for initialization
	void Start ( ) {

		// Turns the logo to 10 degrees about Y over one second, then back, looping without end
		// (-1).
		HOTween.To ( UDLogo, 1f, new TweenParms ( ).Prop ( "localRotation", Quaternion.Euler ( 0f, 10f, 0f ), false ).Ease ( EaseType.Linear ).Loops ( -1, LoopType.YoyoInverse ) );
	}
	
	private void ChangeSeason ( int index ) {
		// The index is 1-based: season 1 reads element 0, so all three arrays must share order and
		// length.
		--index;
		City.material = CityMaterials [ index ];
		Pavement.material = PavementMaterials [ index ];
		Road.material = RoadMaterials [ index ];
	}
}
