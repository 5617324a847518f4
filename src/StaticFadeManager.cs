/*
 * Static coroutines that wait, then fade the alpha of Text, Image or SpriteRenderer colors from
 * startLevel to endLevel over time seconds, leaving the RGB values untouched. Callers run them
 * with StartCoroutine on some MonoBehaviour.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

//StaticFadeManager responsible for fading texts, UI images and sprites

public class StaticFadeManager : MonoBehaviour {

	public static IEnumerator FadeTextArray(Text[] textElements, float startLevel, float endLevel, float time, float waitTime){
		// WaitForSeconds uses scaled time, so a time scale of zero holds the fade here.
		yield return new WaitForSeconds(waitTime);
		// time should be positive, and zero makes speed infinite, so the fade ends after one
		// frame. With time 0.5 at 60 fps, t advances about 0.033 a frame, which takes roughly 30
		// frames.
		float speed = 1f/time;
		float alphaLevel = startLevel;
		// Elements fade one after another, not together, so n elements take about n times time.
		for(int i = 0; i < textElements.Length; i++)
		{
			for(float t = 0; t < 1; t += Time.deltaTime * speed){
				alphaLevel = Mathf.Lerp(startLevel, endLevel, t);
				textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, alphaLevel);
				yield return 0;
			}
			// The loop stops with t at or past 1 before the last step is drawn, so the final level
			// is set explicitly.
			alphaLevel = endLevel;
			textElements[i].color = new Color(textElements[i].color.r, textElements[i].color.g, textElements[i].color.b, alphaLevel);
			yield return new WaitForSeconds(0f);
		}
	}
	
	/// <summary>
	/// Same wait, rate and final snap as the array fades, applied to one Image.
	/// </summary>
	public static IEnumerator FadeUiImage(Image inputImage, float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1f/time;
		float alphaLevel = startLevel;
		for(float t = 0; t < 1; t += Time.deltaTime * speed){
			alphaLevel = Mathf.Lerp(startLevel, endLevel, t);
			inputImage.color = new Color(inputImage.color.r, inputImage.color.g, inputImage.color.b, alphaLevel);
			yield return 0;
		}
		alphaLevel = endLevel;
		inputImage.color = new Color(inputImage.color.r, inputImage.color.g, inputImage.color.b, alphaLevel);
	}
	
	/// <summary>
	/// Fades SpriteRenderers in sequence like FadeTextArray; a null entry in the array stops the
	/// coroutine with an exception.
	/// </summary>
	public static IEnumerator FadeSpriteGameObjectArray(SpriteRenderer[] inputSprites , float startLevel, float endLevel, float time, float waitTime){
		yield return new WaitForSeconds(waitTime);
		float speed = 1f/time;
		float alphaLevel = startLevel;
		for(int i = 0; i < inputSprites.Length; i++)
		{
			for(float t = 0; t < 1; t += Time.deltaTime * speed){
				alphaLevel = Mathf.Lerp(startLevel, endLevel, t);
				inputSprites[i].color = new Color(inputSprites[i].color.r, inputSprites[i].color.g, inputSprites[i].color.b, alphaLevel);
				yield return 0;
			}
			alphaLevel = endLevel;
			inputSprites[i].color = new Color(inputSprites[i].color.r, inputSprites[i].color.g, inputSprites[i].color.b, alphaLevel);
			yield return new WaitForSeconds(0f);
		}
	}
	
}
