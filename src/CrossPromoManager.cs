/*
 * Downloads a list of cross-promotion entries from urlPHP, keeps the first entry's link and image
 * URL in GameConstants, then downloads that image into appMaterial and GameConstants.textureImage,
 * setting the static FetchedImage so the level-select screen can show it. On a failed first
 * request the coroutine starts itself again.
 */
using UnityEngine;
using System.Collections;

public class CrossPromoManager : MonoBehaviour {
	
	 public string urlPHP;  //insert url
	 public tk2dTextMesh appName;
	 private string appURL;
     public Material appMaterial;
	
	 /// <summary>
	 /// Up to 10 entries of up to 16 fields each; extra entries or fields in the response are
	 /// dropped by the bounds in the parsing loops.
	 /// </summary>
	 private string[,] appData = new string[10, 16];
    public static CrossPromoManager CPMRef;
    public static bool FetchedImage;
	
	void Start () {
		 DontDestroyOnLoad(gameObject);
		  StartCoroutine(FetchData());
        CPMRef = gameObject.GetComponent<CrossPromoManager>();
	}
	
	void Update ()
	{
		
	}
public IEnumerator FetchData ()
{
	WWW www = new WWW (urlPHP);
	yield return www;
	
	if (www.error == null)
	{
			string[] ads = www.text.Split( "#"[0] );
			
			// Entries are separated by '#', so the piece after the last '#' is skipped by the
			// Length-1 bound; fields inside an entry are separated by '|'.
			for(int i=0; i < ads.Length-1 && i < appData.GetLength(0) ;i++)
			 {
			    string[] singleAd = ads[i].Split("|"[0]);
				
			     for(int j=0; j < singleAd.Length && j < appData.GetLength(1);j++)
			      {
				   appData[i,j] = singleAd[j];
				   }  
			   }
            // Field 1 of the first entry is the link and field 2 is the image URL.
            GameConstants.GameUrl = appData[0, 1];

            WWW www1 = new WWW(appData[0, 2]);
             yield return www1;
            if (www1.error == null)
            {
                appMaterial.mainTexture = www1.texture;
            FetchedImage = true;
            Debug.Log("URl" + appData[0, 0]);
            GameConstants.textureImage = www1.texture;
            }
        }
	else
	 {
		StartCoroutine(FetchData());
	 }
}
}
