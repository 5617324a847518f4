using UnityEngine;
using System.Collections;

public class FadeInOut : MonoBehaviour 
{
	public Texture2D MaskTexture; // the texture you want to fade in/out
	public float fadeTime = 5f;
	private int depth = 0; // the depth -> make sure the background draws behind the 3D world
	private float alpha = 0f; // current transparency of the background texture

	public enum FadeInOutType
	{
		In = 0, 
		Out = 1, 
	}

	void Start ()
	{
		// use a coroutine to change the transparency from 0 to 1
		StartCoroutine(FadeOnGUIAlpha(fadeTime, FadeInOutType.In));
	}

	void OnGUI () 
	{
		// fade the GUI in and out
		GUI.color = new Color(1f, 1f, 1f, alpha);
		// draw background texture

		GUI.DrawTexture(new Rect(Screen.width /2 - 280, 0, 560, 291), MaskTexture, ScaleMode.StretchToFill, true, 0.0f);
		// make sure background draws behind 3D world
		GUI.depth = 1;
	}

	IEnumerator FadeOnGUIAlpha(float timer, FadeInOutType fadeType)
	{
		// In fades from 0 to 1 and Out from 1 to 0, both before the 0.5 factor.
		float start = fadeType == FadeInOutType.In ? 0f : 1f;
		float end = fadeType == FadeInOutType.In ? 1f : 0f;
		float i = 0.0f;
		float step = 1.0f/timer;
		
		while (i < 1.0f) 
		{
			i += step * Time.deltaTime;
			// Alpha is halved, so a fade-in peaks at 0.5. With fadeTime 5, alpha is 0.25 after 2.5
			// s. Lerp clamps i, so overshooting 1 still ends exactly at the target.
			alpha = Mathf.Lerp(start,end,i) * 0.5f;
			yield return null;
		}
	}
}
