using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

/// <summary>
/// Normals level check.
/// </summary>
public class NormalLevelCheck : MonoBehaviour {
    public GameObject normalLevelTab;				//Normal Level Tab
    public GameObject precisionLevelTab;			//Precision Level Tab
    public tk2dTextMesh levelTxt;                   //Normal Level Text
    public tk2dTextMesh precisionText;              //Precision Level Text
    public tk2dSprite NormalLevelBG;                //Normal Level BG
    public tk2dSprite PrecisionLevelBG;             //Precision Level BG
    public tk2dTextMesh StarsText;

	void Start () 
	{
		if (SplashScreen.isNormalLevel == true) 
		{
			LoadThisTab("LevelSelect");	//Loads Normal Level Tab
		}
		else
		{
			LoadThisTab("PrecisionSelect");	//Loads Precision Level Tab
		}
    }

    public void LoadThisTab(string tabname)
    {
		// Only the normal tab's tween is checked; both tabs always start together with the same
		// 0.25 s duration, so one busy tab means both are, and a second call mid-slide is dropped.
		if (HOTween.IsTweening (normalLevelTab.transform))	//If Tween is still on return
			return;

        switch (tabname)                                    //Check If Previous Tab
        {
            case "LevelSelect":                             //If Previous Tab is Normal
				NormalLevelBG.SetSprite ("Btn_Car2");		//Change Menu Status Colour
				PrecisionLevelBG.SetSprite ("Btn_Car1");

                // "000" pads to three digits, so 7 stars reads "007/500".
                StarsText.text = "" + GameConstants.GameTotalStars.ToString("000") + "/500";

				// The visible slot is x = -5.09; the active tab slides there and the other slides
				// off to one side.
				HOTween.To (normalLevelTab.transform,			//Tween Parameter Normal Tab X = -5.09f
					.25f, 
					new TweenParms ().Prop ("localPosition",new Vector3(-5.09f, 1.01f, -0.1f)).Ease (Holoville.HOTween.EaseType.Linear)
				           );

				HOTween.To (precisionLevelTab.transform ,		//Tween Parameter Precision Structure X = .42f
					.25f, 
					new TweenParms ().Prop ("localPosition",new Vector3(.42f, 1.01f, -.1f)).Ease (Holoville.HOTween.EaseType.Linear)
				);
                // Written back so the next Start reopens the tab last shown.
                SplashScreen.isNormalLevel = true;
                break;

            // Any tab name other than these two leaves sprites, text and positions unchanged.
            case "PrecisionSelect":			            //If Previous Tab is Precision
				NormalLevelBG.SetSprite ("Btn_Car1");		//Change Menu Status Colour
				PrecisionLevelBG.SetSprite ("Btn_Car2");

                // The precision total is shown out of 150, not 500.
                StarsText.text = "" + GameConstants.GameTotalStarsPrecision.ToString("000") + "/150";

                HOTween.To(normalLevelTab.transform,			//Tween Parameter Normal Tab X = -12.21f
					.25f, 
					new TweenParms ().Prop ("localPosition",new Vector3(-12.21f, 1.01f, -0.1f)).Ease (Holoville.HOTween.EaseType.Linear)
				);

				HOTween.To (precisionLevelTab.transform ,		//Tween Parameter Precision Structure X = -5.09f
					.25f, 
					new TweenParms ().Prop ("localPosition",new Vector3(-5.09f, 1.01f, -0.1f)).Ease (Holoville.HOTween.EaseType.Linear)
				);
                SplashScreen.isNormalLevel = false;
                break;
        }
    }
}
