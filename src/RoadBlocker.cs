using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;


/// <summary>
/// This class moves a road blocker up and down at random intervals with HOTween.
/// </summary>
public class RoadBlocker : MonoBehaviour 
{
	void Start () 
	{
		// The int overload picks 5 to 9 whole seconds, so barriers in one scene start at different
		// times.
		Invoke("MoveBlocker",Random.Range(5,10));
	}
	
	void MoveBlocker()
	{
		HOTween.To(transform,				//On Tween Parent sets RoadBlocker Transform
		           1f,							//1 second
		           new TweenParms().Prop("localPosition" ,
		                                 new PlugVector3Y((transform.localPosition.y>0)?-.3f:.32f))	//On Tween it moves using plugin with to depending upon the y-axis position
		           .Ease(EaseType.Linear)											//Ease Type is Linear
		           );	
		Invoke("MoveBlocker",Random.Range(5,10));	//Repeat
	}
}
