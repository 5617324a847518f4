/*
 * Runs a radial pause menu. toggle() flips `state` and starts spin(), which waits 0.125 s and then
 * reads `state` to either open or close the bloom. Opening swaps in the pause image, scales it up,
 * fades in the fader, sets the global pause flag and sends four buttons out along waypoint paths.
 * Closing reverses those steps. The `spinning` flag blocks a second toggle until spin() ends, and
 * the buttons stay non-interactable until an iTween oncomplete calls enableBtns or swapImage. The
 * hint, large hint, story and scene menu actions each call toggle and then animate their own
 * panel. iTween finds callbacks by the method-name strings, so those strings must match the method
 * names.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Parse;

public class BloomManager : MonoBehaviour {

    public Image fader; 
    public GameObject hint; 
    public GameObject largeHint;
    public GameObject sceneMenu;
    public GameObject storyLeft;
    /// <summary>
    /// Only textIn reads the left-side timing value, as the move and scale duration for each text
    /// element.
    /// </summary>
    public float storyLeftWaitTime;
    public float storyLeftAnimationTime;
    public GameObject storyRight; 
    public float storyRightWaitTime;
    public float storyRightAnimationTime;
    [HideInInspector]
    public GameObject currentButton;
    public Image bloomImage;
    public Image bloomPause;
    /// <summary>
    /// Exactly four entries are assumed: Start, spin's petal loop and bloomPetal's switch and 3 - c
    /// indexing all rely on it.
    /// </summary>
    public Button[] buttons = new Button[4];
    public Text[] buttonText = new Text[4];

    //minigame transition buttons
    public Transform[] buttonPath1; 
    public Transform[] buttonPath2;
    public Transform[] buttonPath3;
    public Transform[] buttonPath4;
    /// <summary>
    /// True while the bloom is open or opening. toggle flips it before spin's delay has passed, so
    /// spin and bloomPetal see the new value.
    /// </summary>
    private bool state;
    /// <summary>
    /// Set by toggle and cleared at the end of spin. While it is true, toggle does nothing.
    /// </summary>
    private bool spinning;
    private Vector3[] buttonPositions;
    /// <summary>
    /// When true, the closing spin fades the fader out and clears DataManager's pause flag, and
    /// then resets this flag to false.
    /// </summary>
    private bool bloomToggle;

    /// <summary>
    /// True while the large hint is shown. In that case spin leaves the hint active and skips
    /// fading the fader in.
    /// </summary>
    private bool largeHintIsToggled;
    /// <summary>
    /// Captured in Start as a Vector2, so z is dropped. It is used as the slide-back target and in
    /// the floor comparison in activateSceneMenu.
    /// </summary>
    public Vector2 largeHintOriginalPos;
    public bool smVisible;
    /// <summary>
    /// The hint's full scale; the hint animates between 0 and this value.
    /// </summary>
    private float origScaleX;
    public VoiceoverTextController voiceOverText;

    private bool checkMenuOpen;

	void Start () 
    {
        largeHintOriginalPos = largeHint.transform.position;
        origScaleX = hint.gameObject.transform.localScale.x;
        buttonPositions = new Vector3[4];
        fader.gameObject.SetActive(false);
        hint.gameObject.SetActive(false);
        for (int i = 0; i < buttons.Length; i++)
        {
            // Each button is moved onto the bloom's own position and hidden, so the first opening
            // spin sends them outward from the centre.
            buttonPositions[i] = buttons[i].gameObject.transform.position; 
            buttons[i].gameObject.transform.position = this.gameObject.transform.position;
            buttons[i].gameObject.SetActive(false);
        }
	}
	
	void Update () 
    {
	}

    public void toggle()
    {
        // The call is ignored while the scene menu is open and still dropping, and also while a
        // spin is running.
        if (!(sceneMenu.GetComponent<SceneMenu>().state == true && sceneMenu.GetComponent<SceneMenu>().dropping == true))
        {
            if (spinning == false)
            {
                state = !state;
                if (state == true)
                {
                    // Opening passes scale 1.5 and closing passes scale 1. Only the closing branch
                    // of spin uses the color.
                    StartCoroutine(spin(1f, 0.5f, 1.5f, new Color(2f, 2f, 2f)));
                    // The fader's Button is enabled only while the bloom is open.
                    fader.GetComponent<Button>().enabled = true;
                }
                else
                {
                    StartCoroutine(spin(-1f, 0.5f, 1f, new Color(1f, 1f, 1f)));
                    fader.GetComponent<Button>().enabled = false;
                }

                spinning = true; 
                // Buttons stay disabled until spin's tween oncomplete runs enableBtns when opening
                // or swapImage when closing.
                disableBtns();
            }
        }
            
    }

    /// <summary>
    /// Handles three cases in priority order. If the scene menu is open and settled, it closes.
    /// Otherwise, if the hint is showing, the hint and large hint are dismissed and the bloom
    /// closes. Otherwise, if the scene menu is closed, the bloom toggles. The sound plays in every
    /// case.
    /// </summary>
    public void fadeToggle()
    {
        if (sceneMenu.GetComponent<SceneMenu>().state == true && sceneMenu.GetComponent<SceneMenu>().dropping == false)
        {
            sceneMenu.GetComponent<SceneMenu>().close();
            StartCoroutine(fadeFader(0.75f, 0));
            DataManager.Instance.isPaused = false;
        }

        else if (hint.activeSelf == true)
        {
            // The hint shrinks from origScaleX to 0 through updateHint, which also lowers the
            // alpha of its child images.
            iTween.ValueTo(hint.gameObject, iTween.Hash("from", origScaleX, "to", 0f,
                        "time", 0.3f, "easetype", "easeOutQuad", "onupdate", "updateHint", "onupdatetarget", this.gameObject));
            StartCoroutine(fadeFader(0.75f, 0));
            DataManager.Instance.isPaused = false;
            
            if(largeHintIsToggled)
            {
                animateOutLargeHint();
                largeHintIsToggled = false;
            }
            // Has no effect if a spin is already running.
            toggle(); 
        }

        else if (sceneMenu.GetComponent<SceneMenu>().state == false)
        {
            toggle();
            // This runs after toggle, so when this call closed the bloom (state now false) it
            // becomes true. The closing spin waits 0.125 s before reading it, so setting it here
            // still takes effect.
            bloomToggle = !state; 
        }
        
        //Play a sound
        this.gameObject.GetComponent<AudioSource>().PlayOneShot(Resources.Load("SFX/Menu/menu_button") as AudioClip);
    }

    private void animateOutLargeHint()
    {
        // Slides the large hint back to the world y captured in Start, then fades the fader from
        // 0.75 to 0.
        iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", largeHintOriginalPos.y,
                       "time", 1f, "islocal", false, "easetype", "easeInBack"));

        StartCoroutine(fadeFader(0.75f, 0));
    }
    
    public void activateHint()
    {
        fader.gameObject.SetActive(true);
        fader.GetComponent<Button>().enabled = true; 
        // Opens the bloom when the large-hint flag is already set and the hint is hidden.
        // activateLargeHint sets the flag before calling here only when the bloom is closed, so
        // that path opens the bloom. Its bloom-open branch sets the flag afterwards, so no toggle
        // happens there.
        if (largeHintIsToggled == true && hint.gameObject.activeSelf == false)
        {
            toggle();
        }
        
        hint.gameObject.transform.localScale = new Vector2(0, 0);
        hint.gameObject.SetActive(true);

        // Grows from 0 to origScaleX with an overshooting ease; updateHint sets the child images'
        // alpha to the same value.
        iTween.ValueTo(hint.gameObject, iTween.Hash("from", 0f, "to", origScaleX,
                       "time", 0.6f, "easetype", "easeOutBack", "onupdate", "updateHint", "onupdatetarget", this.gameObject));
        animateBtnLarge(buttons[0].gameObject);
    }

    public void activateLargeHint()
    {
        //Making it show up when the bloom is closed 
        if (state == false)
        {
            largeHintIsToggled = true;
            activateHint();

            Color tempColor = fader.color;
            tempColor.a = 0; //setting alpha to 0

            fader.color = tempColor; //just hiding the fader
        }

        
        
        //if bloom is open
        else if (state == true && hint.gameObject.activeSelf == false)
        {
            activateHint(); 
            largeHintIsToggled = true;
        }

        //if both are open, close both
        else
        {
            animateOutLargeHint();
            largeHintIsToggled = false;
            // Makes the closing spin fade the fader out and clear the pause flag.
            bloomToggle = true; 

            toggle(); 
        }
        
    } 

    private void animateBtnLarge(GameObject button)
    {
        // Stored because updateBtn receives only the float value and needs to know which object to
        // scale.
        currentButton = button; 
        // A quick pulse: 1 to 1.25 in 0.05 s, then animateBtnSmall eases back to 1 over 0.3 s.
        iTween.ValueTo(currentButton, iTween.Hash(
                        "from", 1f, "to", 1.25f,
                        "time", 0.05f, "easetype", "easeOutQuad", "onupdate", "updateBtn", "onupdatetarget", this.gameObject,
                        "oncomplete", "animateBtnSmall", "oncompletetarget", this.gameObject));
    }

    private void animateBtnSmall()
    {
        // The tween is attached to buttons[0], but updateBtn writes each value to currentButton.
        iTween.ValueTo(buttons[0].gameObject, iTween.Hash(
                        "from", 1.25f, "to", 1f,
                        "easetype", "easeOutBack",
                        "time", 0.3f,  "onupdate", "updateBtn", "onupdatetarget", this.gameObject));
    }

    private void updateBtn (float inputFloat)
    {
        currentButton.transform.localScale = new Vector2(inputFloat, inputFloat);  
    }

    private void updateHint(float inputValue)
    {
        // Scale and child-image alpha follow the same value, so the hint fades as it grows or
        // shrinks.
        hint.gameObject.transform.localScale = new Vector2(inputValue, inputValue);

        Image[] images = hint.gameObject.GetComponentsInChildren<Image>();

        foreach (Image obj in images)
        {
            obj.color = new Color(1, 1, 1, inputValue); 
        }
        
    }

    public void activateStory(float duration)
    {
        // When the bloom is open, this closes it. The hint is then hidden directly, the large hint
        // slides back, and button 1 pulses.
        toggle();
        
        if (largeHintIsToggled == true)
        {
            hint.gameObject.SetActive(false);
            largeHintIsToggled = false;
            animateOutLargeHint();
        }

        animateBtnLarge(buttons[1].gameObject);
        StartCoroutine(fadeFader(0.75f, 0));
        DataManager.Instance.isPaused = false;

        if (voiceOverText)
        {
            voiceOverText.startVoiceoverTextAnim();
        }
    }

    public void activateSceneMenu()
    {
        // Only the whole-number part is compared. For example, y 3.7 against an original 3.2
        // counts as unmoved because both floor to 3, and the button stays enabled.
        if (Mathf.Floor(largeHint.transform.position.y) !=
            Mathf.Floor(largeHintOriginalPos.y))
        { 
            largeHint.GetComponent<Button>().enabled = false;
        }

        checkMenuOpen = true;
        toggle();
        fader.gameObject.SetActive(true);
        fader.GetComponent<Button>().enabled = true; 
        // The bloom is toggled first and the scene menu second, and then button 2 pulses.
        sceneMenu.GetComponent<SceneMenu>().toggle();
        animateBtnLarge(buttons[2].gameObject);
    }

    /// <summary>
    /// After waitTime, activates obj and hides its child Text elements. Each one then flies in from
    /// the bloom image's position and grows from scale 0 over storyLeftAnimationTime, while its
    /// alpha fades in over `time`.
    /// </summary>
    private IEnumerator textIn(GameObject obj, float time, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        obj.SetActive(true);

        Text[] textElements = obj.GetComponentsInChildren<Text>();
        foreach (Text textElement in textElements)
        {
            textElement.color = new Color(1, 1, 1, 0);
        }

        for (int c = 0; c < textElements.Length; c++)
        {
            iTween.MoveFrom(textElements[c].gameObject, iTween.Hash("position", bloomImage.transform.position,
                                                                    "time", storyLeftAnimationTime, "easetype", "easeInOutQuad"));

            iTween.ScaleFrom(textElements[c].gameObject, iTween.Hash("scale", 0,
                                                                    "time", storyLeftAnimationTime, "easetype", "easeInOutQuad"));

            StartCoroutine(fadeText(textElements[c], 0, 1, time));
        }
    }
    
    /// <summary>
    /// Moves each child Text to the bloom image, shrinks it to 0 and fades it out, all over `time`.
    /// obj itself stays active.
    /// </summary>
    private IEnumerator textOut(GameObject obj, float time, float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        Text[] textElements = obj.GetComponentsInChildren<Text>();

        for (int c = 0; c < textElements.Length; c++)
        {
            iTween.MoveTo(textElements[c].gameObject, iTween.Hash("position", bloomImage.transform.position,
                                                                    "time", time, "easetype", "easeInOutQuad"));

            iTween.ScaleTo(textElements[c].gameObject, iTween.Hash("scale", 0,
                                                                    "time", time, "easetype", "easeInOutQuad"));

            StartCoroutine(fadeText(textElements[c], 1, 0, time));
        }

    }

    private IEnumerator fadeText(Text inputText, float startLevel, float endLevel, float time)
    {
        // t advances by deltaTime/time each frame. With time 0.5 at 60 fps, the fade takes about
        // 30 frames.
        float speed = 1.0f / time;
        float alpha = 0;

        float t = 0;
        while (t < 1.0)
        {
            alpha = Mathf.Lerp(startLevel, endLevel, t);
            inputText.color = new Color(inputText.color.r, inputText.color.g, inputText.color.b, alpha);
            yield return 0;
            t += Time.deltaTime * speed;
        }

        // The loop exits before it applies t ≥ 1, so the exact end value is set here.
        alpha = endLevel;
        inputText.color = new Color(inputText.color.r, inputText.color.g, inputText.color.b, alpha);
    }

    private IEnumerator fadeFader(float startLevel, float endLevel)
    {
        // Fixed 0.5 s duration with SmoothStep easing.
        float time = .5f;
        float speed = 1.0f / time;
        float alpha = 0;
        
        fader.color = new Color(fader.color.r, fader.color.g, fader.color.b, startLevel);

        // The exact literals 0 and 0.75 trigger side effects. Fading in from 0 first activates the
        // fader, and fading out from 0.75 disables its Button.
        if (startLevel == 0)
        {
            fader.gameObject.SetActive(true);
        }

        else if (startLevel == 0.75f)
        {
            fader.GetComponent<Button>().enabled = false;
        }

        float t = 0;
        while (t < 1.0)
        {
            alpha = Mathf.SmoothStep(startLevel, endLevel, t);
            fader.color = new Color(fader.color.r, fader.color.g, fader.color.b, alpha);
            yield return 0;
            t += Time.deltaTime * speed;
        }

        alpha = endLevel;
        fader.color = new Color(fader.color.r, fader.color.g, fader.color.b, alpha);

        // After fading to 0, the fader is deactivated.
        if (endLevel == 0)
        {
            fader.gameObject.SetActive(false); 
        }
    }
        

    private IEnumerator resetObject(GameObject obj, float time, bool active)
    {
        yield return new WaitForSeconds(time);
        obj.SetActive(active);
    }

    public IEnumerator spin(float angle, float time, float scale, Color color)
    {
        
        float delay = 0; 
        // Lets toggle's changes to `state`, `spinning` and the button states settle before this
        // coroutine reads them.
        yield return new WaitForSeconds(0.125f); 
        
        if (state == true)
        {
            bloomImage.gameObject.SetActive(false);
            bloomPause.gameObject.SetActive(true);
            
            // When the scale-up finishes, its oncomplete calls enableBtns.
            iTween.ScaleTo(bloomPause.gameObject, iTween.Hash("x", scale, "y", scale,
                                                              "time", time, "easetype", "easeInOutQuad",
                                                              "oncomplete", "enableBtns", "oncompletetarget",
                                                              this.gameObject));
            // A large hint opens the bloom with its fader kept invisible.
            if (!largeHintIsToggled) StartCoroutine(fadeFader(0, 0.75f));
            DataManager.Instance.isPaused = true;
        }
        
        else
        {
            // if state is set to false, then we apply a 1f delay
            delay = 1; 
        }

        // The small hint is hidden on each spin unless large-hint mode is active.
        if (largeHintIsToggled == false)
        {
            hint.gameObject.SetActive(false);
        }

        if (largeHintIsToggled == true && sceneMenu.GetComponent<SceneMenu>().state == true)
        {
            hint.gameObject.SetActive(false);
            iTween.MoveTo(largeHint.gameObject, iTween.Hash("y", largeHintOriginalPos.y,
                                                       "time", 1f, "islocal", false, "easetype", "easeInBack"));
        }


        // The scene menu is closed whenever it reports open or the bloom is opening.
        if (sceneMenu.GetComponent<SceneMenu>().state == true || state == true)
        {
            sceneMenu.GetComponent<SceneMenu>().close();
        }


        // Staggers the buttons: 0.25 + 0.125c gives 0.25, 0.375, 0.5 and 0.625 s for c = 0 to 3.
        for (int c = 0; c < 4; c++)
        {
            StartCoroutine(bloomPetal((0.25f + (0.25f * c) / 2), c)); 
        }

        if (state == false)
        {
            // Scales the pause image back; its oncomplete swapImage restores the bloom image and
            // re-enables the buttons.
            iTween.ScaleTo(bloomPause.gameObject, iTween.Hash("x", scale, "y", scale,
                                                         "time", time, "easetype", "easeInOutQuad",
                                                         "oncomplete", "swapImage", "oncompletetarget",
                                                         this.gameObject));

            bloomImage.CrossFadeColor(color, time, false, false);

            if (bloomToggle == true)
            {
                StartCoroutine(fadeFader(0.75f, 0));
            }

            // The pause flag is cleared only after the closing tween's full duration.
            yield return new WaitForSeconds(time);

            if (bloomToggle == true)
            {
                bloomToggle = false; 
                DataManager.Instance.isPaused = false;
            }
            
        }

        // On the opening path this runs right after the tweens start, so toggle can accept a new
        // call before they finish, although the buttons remain disabled until enableBtns runs.
        spinning = false; 
    }

    private void disableBtns()
    {
        // The bloom's own Button is included as well as the four child buttons.
        this.gameObject.GetComponent<Button>().interactable = false; 

        foreach (Button btn in buttons)
        {
            btn.interactable = false; 
        }
    }

    private void enableBtns()
    {
        this.gameObject.GetComponent<Button>().interactable = true;

        foreach (Button btn in buttons)
        {
            btn.interactable = true; 
        }
    }

    private void swapImage()
    {
        bloomPause.gameObject.SetActive(false);
        bloomImage.gameObject.SetActive(true);
        enableBtns();
    }

    private IEnumerator bloomPetal(float time, int c)
    {
        // Closing runs in reverse order, so c = 0 moves buttons[3] with the shortest time, 0.25 s.
        // Each button returns to the centre, its label turns grey, and on arrival its active flag
        // is flipped, which hides it.
        if (state == false)
        {
            iTween.MoveTo(buttons[3 - c].gameObject, iTween.Hash("position", this.gameObject.transform.position,
                                                             "time", time, "easetype", "easeInOutQuad"));
            
            buttonText[3-c].color = new Color(0.5f, 0.5f, 0.5f); 

            yield return new WaitForSeconds(time);
            buttons[3 - c].gameObject.SetActive(!buttons[3 - c].IsActive());
        }
        

        else
        {
            switch (c)
            {
                case 0:
                    // Opening: path times are 1.25 × the stagger, giving 0.3125, 0.46875, 0.625
                    // and 0.78125 s for buttons 0 to 3.
                    iTween.MoveTo(buttons[c].gameObject, iTween.Hash("path", buttonPath1, "time", (time * 1.25f),
                                                                     "easetype", "easeInOutQuad"));
                    break;
                case 1:
                    iTween.MoveTo(buttons[c].gameObject, iTween.Hash("path", buttonPath2, "time", (time * 1.25f),
                                                                     "easetype", "easeInOutQuad"));
                    break;
                case 2:
                    iTween.MoveTo(buttons[c].gameObject, iTween.Hash("path", buttonPath3, "time", (time * 1.25f),
                                                                     "easetype", "easeInOutQuad"));
                    break;
                case 3:
                    iTween.MoveTo(buttons[c].gameObject, iTween.Hash("path", buttonPath4, "time", (time * 1.25f),
                                                                     "easetype", "easeInOutQuad"));
                    break;
            }

            buttonText[3 - c].color = new Color(1.0f,1.0f,1.0f); 
            // The active flag is flipped at once, so each button is visible while it travels its
            // path.
            buttons[c].gameObject.SetActive(!buttons[c].IsActive());
        }
    }

}
