/*
 * Whenever this object is enabled, it waits briefly, renders SSCamera into a temporary render
 * texture, copies that into a new texture shown on SSMaterial, then disables itself and sends the
 * image to the main camera's ScreenshotReady handler.
 */
using UnityEngine;
using System.Collections;

public class ScreenshotCamera : MonoBehaviour 
{
	public Camera SSCamera;
	public Texture2D ScreenshotImage;
	public Material SSMaterial;

	void OnEnable () 
	{
		StartCoroutine("TakeScreenshot");
	}

	IEnumerator TakeScreenshot()
	{
		yield return new WaitForSeconds(0.2f);
		yield return new WaitForEndOfFrame();
		// The last shot is replaced, so its texture is freed first.
		Destroy(ScreenshotImage);
		ScreenshotImage = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
		RenderTexture renderTex = new RenderTexture(Screen.width,Screen.height,24);
		SSCamera.targetTexture = renderTex;
		// ReadPixels copies from the active render texture, so it must point at renderTex before
		// the read.
		RenderTexture.active = renderTex;
		SSCamera.Render();
		ScreenshotImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height),0, 0);
		ScreenshotImage.Apply(false);
		SSMaterial.mainTexture = ScreenshotImage;
		RenderTexture.active = null;
		SSCamera.targetTexture = null;
		Destroy(renderTex);
		gameObject.SetActive(false);
		Camera.main.SendMessage("ScreenshotReady",ScreenshotImage);
	}

}
