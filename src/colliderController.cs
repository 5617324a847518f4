/*
 * Flashes a sprite from the colour this object's SpriteRenderer had at Awake toward targetColor
 * and back; SpreadDaisies runs FlashSprites on a match target.
 */
using UnityEngine;
using System.Collections;

public class colliderController : MonoBehaviour 
{

	SpriteRenderer targetSpriteRenderer;
	SpriteRenderer myRenderer;
	Shader shaderGUItext;
	Shader shaderSpritesDefault;
	public Color targetColor = Color.white;
	public float tweenDuration = 0.1f;
	
	Color originalColor;


	void Awake() 
	{
		targetSpriteRenderer = transform.GetComponent<SpriteRenderer>();
		// Both fields fetch the SpriteRenderer on this same object, so they refer to one
		// component.
		myRenderer = gameObject.GetComponent<SpriteRenderer >();
		
        originalColor = targetSpriteRenderer.color;
        
        myRenderer.color = originalColor;
        
    }
    
    void whiteSprite()
    {
    	myRenderer.color = Color.white;
    }
    
    void normalSprite()
    {
    	myRenderer.color = originalColor;
    }
    
    /// <summary>
    /// Each loop fades in over tweenDuration, out over twice that, then waits delay; with 0.1 s,
    /// one loop and delay 0.05, about 0.35 s. Colours lerp from originalColor, not from sprite's
    /// current colour.
    /// </summary>
    public IEnumerator FlashSprites (SpriteRenderer sprite, int numTimes, float delay, bool disable = false)
	{
		for (int loop = 0; loop < numTimes; loop++) {			
			float speedin = 1.0f / tweenDuration;
			for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speedin) {
				float colorr = Mathf.Lerp(originalColor.r, targetColor.r, t);
				float colorg = Mathf.Lerp(originalColor.g, targetColor.g, t);
				float colorb = Mathf.Lerp(originalColor.b, targetColor.b, t);
				float colora = Mathf.Lerp(originalColor.a, targetColor.a, t);
				sprite.color = new Color(colorr, colorg, colorb, colora);
				yield return 0;
			}
			yield return new WaitForSeconds(0f);
			float speedout = 1.0f / (tweenDuration * 2);

			for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speedout) {
				float colorr = Mathf.Lerp(targetColor.r, originalColor.r, t);
				float colorg = Mathf.Lerp(targetColor.g, originalColor.g, t);
				float colorb = Mathf.Lerp(targetColor.b, originalColor.b, t);
				float colora = Mathf.Lerp(targetColor.a, originalColor.a, t);
				sprite.color = new Color(colorr, colorg, colorb, colora);
				yield return 0;
			}
			yield return new WaitForSeconds (delay);
		}
	}  
}
