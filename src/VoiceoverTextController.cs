/*
 * Plays up to three voiceover clips in turn, each paired with a group of UI Text, and fades the
 * groups' text and background sprites in and out. startVoiceoverTextAnim is the entry point. In
 * backToBack mode it starts a coroutine chain in which each stage starts the next: group 1 in and
 * out, group 2 in and out, then group 3 in and out when group 3 has texts. In oneByOne mode each
 * call plays one group. Completion flags block overlapping runs, and currentVoiceover tracks the
 * running clip so audio can be restarted after the app resumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class VoiceoverTextController : MonoBehaviour {
	public enum playType
	{
		backToBack,
		oneByOne
	}

    /// <summary>
    /// Texts of group 1. Every method finds the group's container through the parent of the first
    /// entry, so this list must not be empty.
    /// </summary>
    public List<Text> textGroup1;
    /// <summary>
    /// Seconds to wait per text of group 1, read by the same index as textGroup1, so it needs at
    /// least as many entries. Their sum is how long group 1 stays up before its out stage.
    /// </summary>
    public List<float> textGroup1time;
    public Transform[] textGroup1Waypoints;
    public AudioClip voiceOver1;

    public List<Text> textGroup2;
    public List<float> textGroup2time;
    public Transform[] textGroup2Waypoints;
    public AudioClip voiceOver2;

	/// <summary>
	/// Group 3 is optional. When it is empty, runPageTextAnimOut2 fades everything and ends the
	/// chain instead of starting group 3.
	/// </summary>
	public List<Text> textGroup3;
	public List<float> textGroup3time;
	public AudioClip voiceOver3;

    public float textAnimTime1 = 3.0f;
    public float textAnimTime2 = 2.0f;
    public float textAnimTime3 = 2.0f;
    /// <summary>
    /// Length in seconds of every text and background fade, and of the hold in each out stage.
    /// </summary>
    private float fadeTextDuration = 1.0f;

	/// <summary>
	/// Clip of the stage now running, set back to null when an out stage finishes.
	/// waitForAppRestart restarts audio only while it is set.
	/// </summary>
	public AudioClip currentVoiceover;
	private GameObject currentTextGroup;
	private Vector3 textGroup1OriginalPos;
	private Vector3 textGroup2OriginalPos;

	/// <summary>
	/// Set at the end of a full chain. Later backToBack calls then use restartTextAnims instead of
	/// runPageTextAnimIn1.
	/// </summary>
	[HideInInspector]
	public bool alreadyPlayedOnce;

	[HideInInspector]
	public bool textAnimsComplete = true;

	[HideInInspector]
	public bool textAnim1Complete = true;
	
	[HideInInspector]
	public bool textAnim2Complete = true;

	private AudioSource voiceOver;

	public playType selectPlayType = playType.backToBack;
	//Bool to determine how to run animations
	[HideInInspector]
	public bool doNotPlay1;
	[HideInInspector]
	public bool doNotPlay2;

	void Awake() {
		// One AudioSource is created here and reused for every clip, so assigning a new clip
		// replaces the one playing.
		voiceOver = gameObject.AddComponent<AudioSource> ();
		//Control order of playing animations
		doNotPlay2 = true;
		// With these values and doNotPlay2 true, oneByOne calls do nothing until textAnim1Complete
		// or textAnim2Complete becomes true. textAnimsComplete starts true so the first backToBack
		// call goes through.
		textAnimsComplete = true;
		textAnim1Complete = false;
		textAnim2Complete = false;
	}

    void Start()
    {
		// Records the anchored positions of the containers of groups 1 and 2, so both lists must
		// be non-empty by Start. updateTextGroup1FadeOut restores group 1 to this position.
		textGroup1OriginalPos = textGroup1[0].transform.parent.GetComponent<RectTransform>().anchoredPosition;
		textGroup2OriginalPos = textGroup2[0].transform.parent.GetComponent<RectTransform>().anchoredPosition;
    }

	/// <summary>
	/// Draws the waypoint paths in the editor's Scene view and skips arrays that are null or empty.
	/// </summary>
	void OnDrawGizmos(){
		//This is where the drawing of the editor path occurs
		if(textGroup1Waypoints != null && textGroup1Waypoints.Length > 0){
			iTween.DrawPath(textGroup1Waypoints);
		}
		if(textGroup2Waypoints != null && textGroup2Waypoints.Length > 0){
			iTween.DrawPath(textGroup2Waypoints);
		}
	}
    
	void Update () {
	}

	/// <summary>
	/// In oneByOne mode group 1 is tried before group 2. In backToBack mode a call made while a
	/// chain runs is ignored, because textAnimsComplete stays false until the chain's last out
	/// stage.
	/// </summary>
	public void startVoiceoverTextAnim()
	{
		//Uses the flag to determine how to play text animations
		if (selectPlayType == playType.oneByOne) {
			if(textAnim1Complete && !doNotPlay1)
			{
				startVoiceoverText1();
			}
			else if(textAnim2Complete && !doNotPlay2)
			{
				startVoiceoverText2();
			}
		} else {

			if (textAnimsComplete) {
				textAnimsComplete = false;
				if(alreadyPlayedOnce)
				{
					StartCoroutine(restartTextAnims());
				}
				else
				{
					StartCoroutine(runPageTextAnimIn1());
				}
			}

		}
	}

	/// <summary>
	/// Runs group 1 with inputRunAnim2 false, so the chain stops at runPageTextAnimOut1 instead of
	/// going on to group 2.
	/// </summary>
	public void startVoiceoverText1()
	{
		if (textAnim1Complete) {
			textAnim1Complete = false;
			StartCoroutine(runPageTextAnimIn1(false));
		}
	}

	/// <summary>
	/// Runs group 2 on its own. With no group 3, runPageTextAnimOut2 then fades groups 1 and 2 and
	/// completes the whole run. Otherwise it only sets textAnim2Complete.
	/// </summary>
	public void startVoiceoverText2()
	{
		if (textAnim2Complete) {
			textAnim2Complete = false;
			StartCoroutine(runPageTextAnimIn2(false));
		}
	}

	void playVoiceover(AudioClip inputAudio)
    {
        // Plays only when the DataManager voiceover setting is on and a clip is given. Callers set
        // currentVoiceover either way.
        if (DataManager.Instance.getVoiceOver() && inputAudio != null)
        {
            voiceOver.clip = inputAudio;
			voiceOver.Play();
        }
    }

	/// <summary>
	/// Audio is paused on both pause and resume. On resume the coroutine below plays it again a few
	/// frames later if a stage is still running.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		voiceOver.Pause();
		if (pauseStatus == false){
			StartCoroutine(waitForAppRestart());
		}
	}

	/// <summary>
	/// Waits through several end-of-frame and fixed-update steps, then pauses and plays again. It
	/// does this only when voiceover is enabled and currentVoiceover is set.
	/// </summary>
	IEnumerator waitForAppRestart(){
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		if (DataManager.Instance.getVoiceOver () && currentVoiceover != null) {
			yield return new WaitForEndOfFrame ();
			yield return new WaitForFixedUpdate();
			voiceOver.Pause ();
			yield return new WaitForEndOfFrame ();
			yield return new WaitForFixedUpdate();
			voiceOver.Play ();
		}
	}

	/// <summary>
	/// Replay path. After 0.5 s it plays clip 1, fades every Text under each group container from
	/// alpha 0 to 1 over 1 s, and brings the background sprites to white at alpha 200/255, so all
	/// groups show at once. It then waits the sum of group 1's times and goes on to
	/// runPageTextAnimOut1 as in a first run. For example, times {2, 3} give a 5 s wait.
	/// </summary>
	public IEnumerator restartTextAnims(bool inputRunAnim2 = true){
		yield return new WaitForSeconds (0.5f);
		playVoiceover (voiceOver1);
		currentVoiceover = voiceOver1;
		float totalWaitTime = 0;
        for (int i = 0; i < textGroup1.Count; i++)
        {
            totalWaitTime += textGroup1time[i];
        }
		foreach(Text text in textGroup1[0].transform.parent.gameObject.GetComponentsInChildren<Text>()) {
			StartCoroutine(RestartFadeText(text, 0.0f, 1, 1.0f, 0));
        }
		foreach (SpriteRenderer textBg in textGroup1 [0].transform.parent.gameObject.GetComponentsInChildren<SpriteRenderer> ()) {
			StartCoroutine(FadeTextBGSprite (textBg, textBg.color, new Color (1, 1, 1, 200.0f / 255.0f)));
		}

		foreach(Text text in textGroup2[0].transform.parent.gameObject.GetComponentsInChildren<Text>()) {
			StartCoroutine(RestartFadeText(text, 0.0f, 1, 1.0f, 0));
        }
		foreach (SpriteRenderer textBg in textGroup2 [0].transform.parent.gameObject.GetComponentsInChildren<SpriteRenderer> ()) {
			StartCoroutine(FadeTextBGSprite (textBg, textBg.color, new Color (1, 1, 1, 200.0f / 255.0f)));
		}

		// Group 3 is faded in only when it has texts, since its container is reached through its
		// first entry.
		if (textGroup3.Count > 0) {
			foreach (Text text in textGroup3 [0].transform.parent.gameObject.GetComponentsInChildren<Text> ()) {
				StartCoroutine (RestartFadeText (text, 0.0f, 1, 1.0f, 0));
			}
			foreach (SpriteRenderer textBg in textGroup3 [0].transform.parent.gameObject.GetComponentsInChildren<SpriteRenderer> ()) {
				StartCoroutine (FadeTextBGSprite (textBg, textBg.color, new Color (1, 1, 1, 200.0f / 255.0f)));
			}
		}
		yield return new WaitForSeconds (totalWaitTime);
		StartCoroutine(runPageTextAnimOut1(inputRunAnim2));
	}

    /// <summary>
    /// First run of group 1. The total time before the out stage is 0.5 s plus the sum of the first
    /// textGroup1.Count entries of textGroup1time.
    /// </summary>
    public IEnumerator runPageTextAnimIn1(bool inputRunAnim2 = true)
    {
		yield return new WaitForSeconds (0.5f);
		playVoiceover (voiceOver1);
		currentVoiceover = voiceOver1;
        for (int i = 0; i < textGroup1.Count; i++)
        {
            yield return new WaitForSeconds(textGroup1time[i]);
        }
		
		yield return new WaitForSeconds (0.0f);
        StartCoroutine(runPageTextAnimOut1(inputRunAnim2));
    }

    /// <summary>
    /// Holds for fadeTextDuration, clears currentVoiceover, then starts group 2 if asked.
    /// textAnim1Complete is set only after that start call, so group 2's clip is already playing
    /// when the flag becomes true.
    /// </summary>
    public IEnumerator runPageTextAnimOut1(bool inputRunAnim2 = true)
    {
        float time = fadeTextDuration;
		currentTextGroup = textGroup1[0].transform.parent.gameObject;

        yield return new WaitForSeconds(time);

		currentVoiceover = null;
        if (inputRunAnim2)
        {
        	StartCoroutine(runPageTextAnimIn2(true));
        }
		textAnim1Complete = true;
    }

    /// <summary>
    /// Named as the iTween onupdate callback for group 1, with values going from 1 to 0. Each call
    /// sets every Text under the container to white with that alpha. After the wait, the code
    /// resets the container's scale to 1 and restores its anchored position from Start.
    /// </summary>
    private IEnumerator updateTextGroup1FadeOut(float inputValue)
    {
        foreach(Text text in textGroup1[0].transform.parent.gameObject.GetComponentsInChildren<Text>())
        {
            text.color = new Color(1, 1, 1, inputValue);
        }

        yield return new WaitForSeconds(textAnimTime1);
        textGroup1[0].transform.parent.gameObject.transform.localScale = new Vector3(1, 1, 1);
        textGroup1[0].transform.parent.gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(textGroup1OriginalPos.x, textGroup1OriginalPos.y);
    }

	/// <summary>
	/// Lerps the sprite's colour from start to end over fadeTextDuration, with t growing by
	/// deltaTime divided by the duration each frame. A 1 s fade at 60 fps takes about 60 frames.
	/// The last line sets the exact end colour, since the loop stops before t reaches 1.
	/// </summary>
	private IEnumerator FadeTextBGSprite(SpriteRenderer inputSpriteRenderer, Color inputStartColor, Color inputEndColor){
		float time = fadeTextDuration;
		float speed = 1.0f / time;
		for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) {
			inputSpriteRenderer.color = Color.Lerp(inputStartColor, inputEndColor, t);
			yield return 0;
		}
		inputSpriteRenderer.color = inputEndColor;
	}

    /// <summary>
    /// Unlike group 1, group 2 starts with no 0.5 s delay. It plays clip 2 and waits the sum of
    /// textGroup2time.
    /// </summary>
    public IEnumerator runPageTextAnimIn2(bool inputRunAnim2 = true)
    {
		playVoiceover (voiceOver2);
		currentVoiceover = voiceOver2;
        for (int i = 0; i < textGroup2.Count; i++)
        {
            yield return new WaitForSeconds(textGroup2time[i]);
        }
		
		yield return new WaitForSeconds (0.0f);
        StartCoroutine(runPageTextAnimOut2(inputRunAnim2));
    }

    public IEnumerator runPageTextAnimOut2(bool inputRunAnim2 = true)
    {
        float time = fadeTextDuration;
		currentTextGroup = textGroup2[0].transform.parent.gameObject;
        //move out animations
        if(textGroup3.Count == 0)
        {
            // With no group 3 this is the final stage, so groups 1 and 2 and their backgrounds
            // fade out together over fadeTextDuration.
            iTween.ValueTo(textGroup1[0].transform.parent.gameObject, iTween.Hash("from", 1, "to", 0, "time", time, "onupdate", "updateTextGroup1FadeOut", "onupdatetarget", this.gameObject));
            iTween.ValueTo(textGroup2[0].transform.parent.gameObject, iTween.Hash("from", 1, "to", 0, "time", time, "onupdate", "updateTextGroup2FadeOut", "onupdatetarget", this.gameObject));
			//BG Fade Out
			foreach(SpriteRenderer textBg in textGroup1[0].transform.parent.gameObject.GetComponentsInChildren<SpriteRenderer>()) {
				StartCoroutine(FadeTextBGSprite (textBg, textBg.color, new Color(1, 1, 1, 0.0f)));
			}
			foreach(SpriteRenderer textBg in textGroup2[0].transform.parent.gameObject.GetComponentsInChildren<SpriteRenderer>()) {
				StartCoroutine(FadeTextBGSprite (textBg, textBg.color, new Color(1, 1, 1, 0.0f)));
			}

            yield return new WaitForSeconds(time);
        }

        if(textGroup3.Count == 0)
        {
			// End of a two-group run. The flags are reset so the next call can start, and the
			// replay path is used from now on.
			textAnim2Complete = true;
			textAnimsComplete = true;
			currentVoiceover = null;
			alreadyPlayedOnce = true;
        }
        else if (inputRunAnim2)
        {
            // With a group 3 and chaining on, the completion flags stay as they are until
            // runPageTextAnimOut3.
            StartCoroutine(runPageTextAnimIn3(true));
        }
        else
        {
			textAnim2Complete = true;
			currentVoiceover = null;
        }
    }
    
    /// <summary>
    /// Same alpha update as updateTextGroup1FadeOut, but for group 2 and with no position reset.
    /// </summary>
    private IEnumerator updateTextGroup2FadeOut(float inputValue)
    {
        foreach (Text text in textGroup2[0].transform.parent.gameObject.GetComponentsInChildren<Text>())
        {
            text.color = new Color(1, 1, 1, inputValue);
        }

        yield return new WaitForSeconds(textAnimTime2);


    }

	/// <summary>
	/// Each text of group 3 fades in from alpha 0 when its turn comes. The fade is started but not
	/// awaited, so it overlaps that text's wait.
	/// </summary>
	public IEnumerator runPageTextAnimIn3(bool inputRunAnim3 = true)
	{
		playVoiceover (voiceOver3);
		currentVoiceover = voiceOver3;
        for (int i = 0; i < textGroup3.Count; i++)
        {
            StartCoroutine(FadeText(textGroup3[i], 0.0f, 1, fadeTextDuration, 0));
            yield return new WaitForSeconds(textGroup3time[i]);
        }
		
		yield return new WaitForSeconds (0.0f);
        StartCoroutine(runPageTextAnimOut3(inputRunAnim3));
	}

	/// <summary>
	/// Final stage of a three-group run. It fades all three groups and their backgrounds at once,
	/// then after fadeTextDuration marks the run complete and sets alreadyPlayedOnce.
	/// </summary>
	public IEnumerator runPageTextAnimOut3(bool inputRunAnim3 = true)
	{
        float time = fadeTextDuration;
        currentTextGroup = textGroup3[0].transform.parent.gameObject;
        iTween.ValueTo(textGroup1[0].transform.parent.gameObject, iTween.Hash("from", 1, "to", 0, "time", time, "onupdate", "updateTextGroup1FadeOut", "onupdatetarget", this.gameObject));
        iTween.ValueTo(textGroup2[0].transform.parent.gameObject, iTween.Hash("from", 1, "to", 0, "time", time, "onupdate", "updateTextGroup2FadeOut", "onupdatetarget", this.gameObject));
        iTween.ValueTo(textGroup3[0].transform.parent.gameObject, iTween.Hash("from", 1, "to", 0, "time", time, "onupdate", "updateTextGroup3FadeOut", "onupdatetarget", this.gameObject));
		//BG Fade Out
		foreach (SpriteRenderer textBg in textGroup1[0].transform.parent.gameObject.GetComponentsInChildren<SpriteRenderer> ()) {
			StartCoroutine (FadeTextBGSprite (textBg, textBg.color, new Color (1, 1, 1, 0.0f)));
		}
		foreach (SpriteRenderer textBg in textGroup2[0].transform.parent.gameObject.GetComponentsInChildren<SpriteRenderer> ()) {
			StartCoroutine (FadeTextBGSprite (textBg, textBg.color, new Color (1, 1, 1, 0.0f)));
		}
		foreach (SpriteRenderer textBg in textGroup3[0].transform.parent.gameObject.GetComponentsInChildren<SpriteRenderer> ()) {
			StartCoroutine (FadeTextBGSprite (textBg, textBg.color, new Color (1, 1, 1, 0.0f)));
		}
        yield return new WaitForSeconds(time);

        textAnimsComplete = true;
		currentVoiceover = null;
		alreadyPlayedOnce = true;
	}

    /// <summary>
    /// Alpha update for group 3, driven by the third iTween call in runPageTextAnimOut3. It waits
    /// textAnimTime2, the same value group 2 uses.
    /// </summary>
    private IEnumerator updateTextGroup3FadeOut(float inputValue)
    {
        foreach (Text text in textGroup3[0].transform.parent.gameObject.GetComponentsInChildren<Text>())
        {
            text.color = new Color(1, 1, 1, inputValue);
        }

        yield return new WaitForSeconds(textAnimTime2);
    }

    /// <summary>
    /// Waits waitTime, then lerps only the alpha from startLevel to endLevel over time seconds and
    /// keeps the current RGB. It ends by setting endLevel exactly.
    /// </summary>
    private IEnumerator FadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        float speed = 1.0f / time;
        float a = startLevel;
        for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
        {
            a = Mathf.Lerp(startLevel, endLevel, t);
            textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
            yield return 0;
        }
        textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, endLevel);
    }

	/// <summary>
	/// Same fade as FadeText; only restartTextAnims uses it.
	/// </summary>
	private IEnumerator RestartFadeText(Text textElement, float startLevel, float endLevel, float time, float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		float speed = 1.0f / time;
		float a = startLevel;
		for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed)
		{
			a = Mathf.Lerp(startLevel, endLevel, t);
			textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
			yield return 0;
		}
		a = endLevel;
		textElement.color = new Color(textElement.color.r, textElement.color.g, textElement.color.b, a);
	}


}
