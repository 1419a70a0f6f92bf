using UnityEngine;
using Holoville.HOTween;


/// <summary>
/// This class opens and closes a pole barrier at random intervals by rotating it with HOTween.
/// </summary>
public class PoleBarrier : MonoBehaviour 
{
	void Start () 
	{
		// The first swing is delayed 5 to 9 seconds; the int overload of Random.Range excludes the
		// upper bound.
		Invoke("OpenCloseGate",Random.Range(5,10));
	}
	
	void OpenCloseGate()
	{
		HOTween.To(transform,				//On Tween Parent sets PlankBarrier Transform
		           2,								//2 seconds 
		           new TweenParms().Prop("localRotation" ,
		                                 Quaternion.Euler(0,0,((transform.localRotation.z>0)?0:80)))	//On Tween it rotates the Pole in Z axis 
		           .Ease(EaseType.Linear)											//Ease Type is Linear
		           );	
		// Re-invoked every 7 to 14 seconds, which can fire again before a 2 second swing finishes.
		Invoke("OpenCloseGate",Random.Range(7,15));	//Repeat
	}
}
