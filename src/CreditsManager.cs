/*
 * Runs the credits scene. Awake emits 50 dandelion particles and pauses the emitter, so they stay
 * frozen until the character plays it. Start waits one frame, then logs the screen if an analytics
 * object is present. Each frame the credits scroll moves up. After `delay` seconds, if `fade` is
 * set, the object's Image and child Texts fade from 1 to 0 over 2 s.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 

public class CreditsManager : MonoBehaviour {
    public GoogleAnalyticsV3 ga; 

    public bool fade;
    public float fadeDuration;
    public float delay;
    private float timer; 
	
    public Animator buttercupAnim;
    public Animator benAnim;
    public GameObject creditsScroll; 
	
	public ParticleSystem dandelionEmitter1;
	public ParticleSystem dandelionEmitter2;
	public ParticleSystem dandelionEmitter3;
	
	public AudioClip[] blowSFX;

    void Awake()
    {
        dandelionEmitter1.Emit(50);
        dandelionEmitter1.Pause();
        DataManager.Instance.getVoiceOver(); 
    }

    IEnumerator Start () 
    {
        // Waiting for the end of the first frame lets the analytics object exist before it is
        // looked up.
        yield return new WaitForEndOfFrame(); 

        if (FindObjectOfType<GoogleAnalyticsV3>())
        {
            ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
            ga.LogScreen("Credits");
        }
    }

    void Update()
    {
        // timer stops growing once it reaches delay.
        if (timer < delay)
        {
            timer += Time.deltaTime;
        }
    
        else if(fade == true)
        {
            // Cleared first so the fades start only once.
            fade = false;
            Image hideImage = this.gameObject.GetComponent<Image>();
            StartCoroutine(StaticFadeManager.FadeUiImage(hideImage, 1.0f, 0.0f, 2.0f, 0.0f)); 

            Text[] uiTexts = this.gameObject.GetComponentsInChildren<Text>(); 
            StartCoroutine(StaticFadeManager.FadeTextArray(uiTexts, 1, 0, 2, 0)); 
        }

        // The step is per frame, not per second. At 60 fps it is about 0.9 units per second, and
        // the speed changes with frame rate.
        creditsScroll.transform.position += new Vector3(0, 0.015f, 0);
    }
    public void gotoMainMenu()
    {
        NavigationButtonController.GotoMainMenuStatic();
    }

    /// <summary>
    /// After waitTime, lerps the sprite's alpha from startLevel to endLevel over `time`, then sets
    /// endLevel exactly.
    /// </summary>
    private IEnumerator FadeSpriteGameObject(SpriteRenderer inputSprite, float startLevel, float endLevel, float time, float waitTime)
    {
        yield return new WaitForSeconds(waitTime); 

        float speed = 1.0f / time;
        float alpha = 0;

        float t = 0.0f;
        while (t < 1.0f)
        {
            alpha = Mathf.Lerp(startLevel, endLevel, t);
            inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, alpha); 
            yield return 0;
            t += Time.deltaTime * speed;
        }

        alpha = endLevel;
        inputSprite.color = new Color(inputSprite.color.r, inputSprite.color.g, inputSprite.color.b, alpha);
    }
}
