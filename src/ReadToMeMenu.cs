/*
 * Drives the Read To Me menu: a main popup that pops in about a second after the scene starts, and
 * a parental-lock popup that must be solved before an external page opens. Both popups scale in
 * and out through iTween callbacks, while fadeFader dims the screen with a translucent fader and
 * turns the toggles and buttons off or on. The flags state and plState record which popup is open,
 * and initialPopupVisible and initialPlPopupVisible decide which popup controls the fader. The
 * lock shows a shuffled order of four numbers that must be tapped in sequence. Voice-over buttons
 * play page clips, swap sprites and show a speaking icon until the clip ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ReadToMeMenu : MonoBehaviour {

	/// <summary>
	/// state and plState flip on every toggle() or togglePl() call; true means the main or parental
	/// popup is meant to be shown.
	/// </summary>
	private bool state = false;
	private bool plState = false;
	public Sprite[] sprites;
	private SpriteRenderer sprender;

	// The ParentalFader
	private GameObject fader;
	private SpriteRenderer faderSprender;

	public Toggle[] allToggles;
	public Button[] allButtons;
	public Button closeFader;

	public Image backboard;
	public Image plBackboard;
	public Image[] matchImages;
	public Sprite swapImage;
	public Sprite originalImage;

	private int currentCount;
	public AudioClip[] switchSFX;
	private GoogleAnalyticsV3 ga;

	public AudioClip[] voiceOverPageClip;
	public Sprite[] btnUpSprite;
	public Button[] scrollVoButtons;
	public Sprite[] btnDownSprite;
	public GameObject speakingIconPrefab;
	private int currentIndexPlaying;
	private GameObject currentSpeakerIcon;
	public Text plText;
	public System.Collections.Generic.List<int> plOrderToChooseFrom;

	private float originalPopupScale;
	private float originalPlPopupScale;
	/// <summary>
	/// initialPopupVisible is true while the main popup is up and lets togglePl reuse the existing
	/// dimmer; initialPlPopupVisible is true while the lock is up and makes toggle() skip its
	/// animation.
	/// </summary>
	private bool initialPopupVisible = false;
	private bool initialPlPopupVisible = false;
	private string target = string.Empty;

	void Awake(){
		//Turn the settings button off
		switchOffButtons();
	}

	IEnumerator Start () {
		closeFader.gameObject.SetActive(true);
		closeFader.GetComponent<Image>().color = new Color(0,0,0,0);
		
		backboard.gameObject.SetActive(true);
		
		Time.timeScale = 1f;

		// The starting x scales are stored before zeroing because iTween animates between 0 and
		// these values; only x is read, so the popups are assumed to scale uniformly.
		originalPopupScale = backboard.transform.localScale.x;
		originalPlPopupScale = plBackboard.transform.localScale.x;

		backboard.gameObject.transform.localScale = new Vector2(0, 0);
		plBackboard.gameObject.transform.localScale = new Vector2(0, 0);

		yield return new WaitForEndOfFrame();
		// The main popup opens after one frame plus one second.
		yield return new WaitForSeconds(1.0f);
		toggle();

		initialPopupVisible = true;
		ga = FindObjectOfType<GoogleAnalyticsV3>();
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Opening tweens the scale from 0 to originalPopupScale over 0.6 s with an overshooting ease
	/// and fades the dimmer to 0.5; closing shrinks the popup to 0 in 0.3 s. Both branches are
	/// skipped while the lock is up, but state still flips.
	/// </summary>
	public void toggle () {
		//Toggle the boolean
		state = !state;

		// Make sure fader is visible
		closeFader.GetComponent<Image>().color = new Color(0,0,0,0.5f);

		if (state == true) {
			if (initialPlPopupVisible == false) {
				switchOffButtons();
				StartCoroutine (fadeFader (0, 0.5f));
				backboard.gameObject.transform.localScale = new Vector2 (0, 0);
				backboard.GetComponent<Image> ().color = new Color (1, 1, 1, 1);
				iTween.ValueTo (backboard.gameObject, iTween.Hash ("from", 0.0f, "to", originalPopupScale, "time", 0.6f, "easetype", "easeOutBack", "onupdate", "updateBackboard", "onupdatetarget", this.gameObject)); //Pop on like a balloon
			}
		} else {
			if (initialPlPopupVisible == false) {
				switchOffButtons();
				StartCoroutine (fadeFader (0.5f, 0));
				
				iTween.ValueTo (backboard.gameObject, iTween.Hash ("from", originalPopupScale, "to", 0.0f, "time", 0.3f, "easetype", "easeOutQuad", "onupdate", "updateBackboard", "onupdatetarget", this.gameObject)); //Scale ontop of menu item for close
				
				//Analytics
				if (ga) {
						ga.LogEvent ("Interaction", "Touched Close", "Closed Read To Me Popup", 1);
				}
			}
		}
	}

	/// <summary>
	/// Opening resets all match images and currentCount so each attempt starts fresh, then draws a
	/// new order. If the main popup has already dimmed the screen, the buttons come back after 0.5
	/// s instead of the fader running again.
	/// </summary>
	public void togglePl(){
		//Toggle the boolean
		plState = !plState;
		
		// Make sure fader is visible
		closeFader.GetComponent<Image>().color = new Color(0,0,0,0.5f);
		
		if (plState == true) {

			initialPlPopupVisible = true;

			foreach(Image im in matchImages){im.GetComponent<Button>().interactable = true;}
			foreach(Image im in matchImages){im.sprite = originalImage;}

			currentCount = 0;
			switchOffButtons();
			generateRandPl();
			
			if (initialPopupVisible == false) {
				StartCoroutine(fadeFader(0, 0.5f)); 
			} else {
				StartCoroutine(delaySwitchOnBtns(0.5f));  
			}
			
			plBackboard.gameObject.transform.localScale = new Vector2(0, 0);

			iTween.ValueTo(plBackboard.gameObject, iTween.Hash("from", 0.0f, "to", originalPlPopupScale, "time", 0.6f, "easetype", "easeOutBack", "onupdate", "updatePlBackboard", "onupdatetarget", this.gameObject));

			if (ga) {ga.LogEvent ("Open", "Touch", "Opened Parental Lock - Read To Me", 1);}
		} else {
			switchOffButtons();

			if (initialPopupVisible == false) {
				StartCoroutine(fadeFader(0.5f, 0)); 
			} else {
				StartCoroutine(delaySwitchOnBtns(0.5f));  
			}
			
			iTween.ValueTo(plBackboard.gameObject, iTween.Hash("from", originalPlPopupScale, "to", 0.0f, "time", 0.3f, "easetype", "easeOutQuad", "onupdate", "updatePlBackboard", "onupdatetarget", this.gameObject));

			if (ga) {ga.LogEvent ("Close", "Touch", "Closed Parental Lock - Read To Me", 1);}

			// This is cleared only after the close tween starts, and from then on toggle()
			// animates again.
			initialPlPopupVisible = false;
		}
	}

	IEnumerator delaySwitchOnBtns(float inputDelay = 0.5f){
		yield return new WaitForSeconds(inputDelay);
		switchOnButtons();
	}

	void switchOffButtons(){
		foreach(Toggle t in allToggles){t.enabled = false;}
		foreach(Button b in allButtons){b.enabled = false;}
	}
	
	void switchOnButtons(){
		foreach(Toggle t in allToggles){t.enabled = true;}
		foreach(Button b in allButtons){b.enabled = true;}
	}

	void updateBackboard(float inputValue){
		backboard.gameObject.transform.localScale = new Vector2(inputValue, inputValue);
		backboard.GetComponent<Image>().color = new Color(1, 1, 1, inputValue);
	}

	void updatePlBackboard(float inputValue){
		plBackboard.gameObject.transform.localScale = new Vector2(inputValue, inputValue);
		plBackboard.GetComponent<Image>().color = new Color(1, 1, 1, inputValue);
	}

	/// <summary>
	/// speed is 1/0.5, so t reaches 1 after about 0.5 s of frames while SmoothStep eases alpha from
	/// startLevel to endLevel. The loop stops short of 1, so alpha is set to exactly endLevel
	/// afterwards. Fading to 0 hides the fader and clears initialPopupVisible; any other end level
	/// turns the buttons on.
	/// </summary>
	IEnumerator fadeFader(float startLevel, float endLevel){
		//Set up speed
		float time = 0.5f;
		float speed = 1.0f/time;
		float a = 0;
		
		Image closeFaderImage = closeFader.GetComponent<Image>();
		closeFaderImage.color = new Color(closeFaderImage.color.r, closeFaderImage.color.g, closeFaderImage.color.b, startLevel);
		
		if (startLevel == 0) {
			//OPENING & interrupt pause
			closeFader.gameObject.SetActive(true);
			
			//If main menu open, shut off the buttons
			switchOffButtons();
		}
		
		for(float t = 0.0f; t < 1.0; t += Time.deltaTime * speed){
			a = Mathf.SmoothStep(startLevel, endLevel, t);
			closeFaderImage.color = new Color(closeFaderImage.color.r, closeFaderImage.color.g, closeFaderImage.color.b, a);
			yield return 0;
		}
		
		a = endLevel;
		closeFaderImage.color = new Color(closeFaderImage.color.r, closeFaderImage.color.g, closeFaderImage.color.b, a);
		
		if (endLevel == 0) {
			//CLOSING
			closeFader.gameObject.SetActive(false);
			
			switchOffButtons();

			if (initialPopupVisible == true) {
				initialPopupVisible = false;
			}
			
		} else {
			switchOnButtons();
		}
	}

	public void close(){
		NavigationButtonController.GotoMainMenuStatic();
	}

	public void playVoiceOver(int inputInt){
		AudioSource audioSource = gameObject.GetComponent<AudioSource>();
		// inputInt is 1-based, so 1 maps to index 0 of scrollVoButtons, btnDownSprite and
		// voiceOverPageClip. A button that shows its down sprite is the one playing, so tapping it
		// again stops playback.
		if(scrollVoButtons[inputInt-1].GetComponent<Image>().sprite != btnDownSprite[inputInt-1]){
			int i = 0;
			// Every button is reset to its up sprite, so btnUpSprite needs at least as many
			// entries as scrollVoButtons.
			foreach(Button button in scrollVoButtons){
				button.GetComponent<Image>().sprite = btnUpSprite[i];
				i++;
			}
			if(currentSpeakerIcon!=null){
				Destroy(currentSpeakerIcon);
				// StopCoroutine with a string stops only coroutines started with that string,
				// which is why endClipStopButton is started by name below.
				StopCoroutine("endClipStopButton");
			}
			scrollVoButtons[inputInt-1].GetComponent<Image>().sprite = btnDownSprite[inputInt-1];
			audioSource.clip = voiceOverPageClip[inputInt-1];
			audioSource.Play();
			currentIndexPlaying=inputInt-1;
			currentSpeakerIcon=(GameObject)Instantiate(speakingIconPrefab, scrollVoButtons[inputInt-1].transform.position, Quaternion.identity);
			currentSpeakerIcon.transform.SetParent(scrollVoButtons[inputInt-1].transform,true);
			currentSpeakerIcon.transform.localScale = new Vector2(1,1);
			currentSpeakerIcon.GetComponent<RectTransform>().anchoredPosition = new Vector2(-5,-62);
			StartCoroutine("endClipStopButton");

			if (ga) {ga.LogEvent("Interaction","Played Voiceover "+ scrollVoButtons[inputInt-1].name, "Read To Me Voiceover", 1);}

		}else{
			scrollVoButtons[inputInt-1].GetComponent<Image>().sprite = btnUpSprite[inputInt-1];
			audioSource.Stop();
			if(currentSpeakerIcon){
				Destroy(currentSpeakerIcon);
			}
			StopCoroutine("endClipStopButton");
		}
	}
	/// <summary>
	/// Adds up frame time until it reaches the clip's length, then restores the up sprite at
	/// currentIndexPlaying and removes the speaking icon.
	/// </summary>
	IEnumerator endClipStopButton(){
		float timer = 0.0f;
		while(true){
			timer+= Time.deltaTime;
			if(timer>= gameObject.GetComponent<AudioSource>().clip.length){
				scrollVoButtons[currentIndexPlaying].GetComponent<Image>().sprite = btnUpSprite[currentIndexPlaying];
				if(currentSpeakerIcon){
					Destroy(currentSpeakerIcon);
				}
				break;
			}
			yield return 0;
		}
	}

	//Show the gate popup
	public void launchParentalPopup(){
		togglePl ();
	}

	//generate and show pinlock
	private void generateRandPl(){
		reshuffle (plOrderToChooseFrom);

		// Should probably be a routine, but trying to keep things from Joining. 
		if(plOrderToChooseFrom[0] == 1 &&
		   plOrderToChooseFrom[1] == 2 &&
		   plOrderToChooseFrom[2] == 3 &&
		   plOrderToChooseFrom[3] == 4){
			generateRandPl();
		}

		//Display sequence.
		plText.text = plOrderToChooseFrom[0] + " • " + plOrderToChooseFrom[1] + " • " + plOrderToChooseFrom[2] + " • " + plOrderToChooseFrom[3];
	}
	/// <summary>
	/// Random.Range(int, int) excludes its upper bound, so r falls in t..Count-1 and each slot
	/// swaps with itself or a later slot, which gives a Fisher–Yates shuffle.
	/// </summary>
	private void reshuffle(System.Collections.Generic.List<int> inputInt){
		for(int t = 0; t < inputInt.Count; t++){
			int tmp = inputInt[t];
			int r = Random.Range(t,inputInt.Count);
			inputInt[t] = inputInt[r];
			inputInt[r]=tmp;
		}
	}

	/// <summary>
	/// currentId is the 1-based number of the tapped image. A correct tap marks that image and
	/// disables it, and any wrong tap resets every image and the count. With the order 3, 1, 4, 2,
	/// tapping 3 and then 1 sets currentCount to 2, and tapping 2 next sets it back to 0.
	/// </summary>
	public void checkCurrentOrder(int currentId){
		if(currentId == plOrderToChooseFrom[currentCount]){
			matchImages[currentId-1].sprite = swapImage ;
			matchImages[currentId-1].GetComponent<Button>().interactable = false;
			currentCount++;
			// Four correct taps open the page, log the event and close the lock.
			if(currentCount == 4){
				//Unlock
				Application.OpenURL ("http://www.shop.example/merchandise/daisy-chain-book/");
				if (ga) {ga.LogEvent ("Gateway", "Correct Gateway Combination", "Parental Gateway Read To Me", 1);}
				closeParentalPopup();
				currentCount=0;
			}
		}else{
			foreach(Image im in matchImages){im.sprite = originalImage; im.GetComponent<Button>().interactable = true;}
			currentCount=0;
		}
	}

	//Close the popup
	public void closePopup(){
		// Closes the main popup only while it is open and the lock is not showing.
		if (state == true && initialPlPopupVisible == false) {
			toggle();
		} else if (state == false && initialPlPopupVisible == false) {
			
		}
	}

	public void closeParentalPopup(){
		// Nothing happens unless the lock is open, so repeated calls cannot toggle it back open.
		if(plState == true){
			target = string.Empty;
			foreach(Image im in matchImages){im.sprite = originalImage;}
			
			togglePl();
		}
	}
}
