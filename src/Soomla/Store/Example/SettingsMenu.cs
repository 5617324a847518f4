/*
 * Settings Menu
 * 	Setup:
 * 		- attached to SettingsToggleWidget
 * 		- SettingsToggleWidget & SettingsMenu added as children of the UI Canvas
 * 
 * 	Description:
 * 		Performs toggle show and hide of the menu when the toggle state changes
 */

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Soomla.Store.Example {

	public class SettingsMenu : MonoBehaviour
	{
		private bool state = false;
		private bool plState = false;
		private bool xmasPopupState = false;
	
		public Sprite[] sprites;
	
		private SpriteRenderer sprender;
	
		private GameObject fader;
	
		private SpriteRenderer faderSprender;
	
		public Button[] menuButtons;
		public Toggle[] menuToggles;
		public Button[] otherButtons;
	
		public Toggle settingsToggle;
		public Toggle shopToggle;
		public Toggle parentalLockToggle;
		public GameObject voiceOverToggle;
	
		public Button closeFader;
		public Button plCloseFader;
	
		public Image backboard;
		public Image plBackboard;
		public Image xmasPopupBackboard;
	
		private bool voiceOver = false;
		private bool xmasMessageVisible = false;
		
		public AudioClip[] switchSFX;
		public AudioClip[] flowerGlowSFX;
		public AudioClip[] btnChimeSFX;
	
		private GoogleAnalyticsV3 ga;
		
		private string target = string.Empty;
		public List<int> plOrderToChooseFrom;
		private int currentCount = 0;
		public Image[] matchImages;
		public Sprite swapImage;
		public Sprite originalImage;
	
		public Text plText;
		private string theTime;
		private string theDate;
	
		public Toggle[] allToggles;
		public Button[] allButtons;
	
		public SpriteRenderer[] xmasSprites;
		private float originalPopupScale;
		private float originalPlPopupScale;
		private float originalXmasPopupScale;

		private StoreController storeController;
	
		// ------------------------------------------------------------------------
		// MonoBehaviour functions
		// ------------------------------------------------------------------------
		void Awake () 
		{
			// storeController stays null when no StoreController object is in the scene.
			if(GameObject.Find("StoreController")) storeController = GameObject.Find("StoreController").GetComponent<StoreController>();
		}
	
		// Use this for initialization
		// ------------------------------------------------------------------------	
		void Start () 
		{
			AutoFade.Instance.getAutoFade();
			// Assumes a GoogleAnalyticsV3 exists in the scene. Otherwise FindObjectOfType returns
			// null and this line throws.
			ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
	
			transform.localScale = new Vector3 (0.75f, 0.75f, 1.0f);
		
			SoundManager.Instance.PlayRandomSfx(flowerGlowSFX, true, 1f, 0.4f, true);
	
			generateRandPl();
		
			voiceOver = DataManager.Instance.getVoiceOver();
			xmasMessageVisible = DataManager.Instance.getXmasMessageVisible();

			closeFader.gameObject.SetActive(false);
			plCloseFader.gameObject.SetActive(false);
	
			backboard.gameObject.SetActive(false);
			xmasPopupBackboard.gameObject.SetActive(false);

			// The designed scales are captured before any popup is shrunk to zero. The open tweens
			// grow back to these values.
			originalPopupScale = backboard.transform.localScale.x;
			originalPlPopupScale = plBackboard.transform.localScale.x;
			originalXmasPopupScale = xmasPopupBackboard.transform.localScale.x;
	
			// The parental popup is hidden by zero scale rather than deactivation, unlike the
			// other two popups.
			plBackboard.gameObject.transform.localScale = new Vector2(0f, 0f);

			// Outside December the holiday flag is set back to true. A player who turned the popup
			// off this December will see it again next December. "MM" gives a two-digit month, so
			// December is "12".
			if(System.DateTime.Now.ToString("MM") != "12" && DataManager.Instance.getXmasMessageVisible() == false)
			{
				DataManager.Instance.setXmasMessageVisible(true);
			}
	
			// In December the holiday sprites show, and the popup opens one second after start if
			// the flag is still true.
			if(System.DateTime.Now.ToString("MM") == "12")
			{
				foreach(SpriteRenderer xmasSpr in xmasSprites)
				{
					xmasSpr.gameObject.SetActive(true);
				}
	
				if(DataManager.Instance.getXmasMessageVisible() == true)
				{
					StartCoroutine(launchXmasPopupWithDelay());
				}
			}
			else
			{
				foreach(SpriteRenderer xmasSpr in xmasSprites)
				{
					xmasSpr.gameObject.SetActive(false);
				}
			}		
		}
	
		// delay popup after 1 second 
		// ------------------------------------------------------------------------
		IEnumerator launchXmasPopupWithDelay()
		{
			yield return new WaitForSeconds(1f);
			toggleShowXmasPopup();
		}
		// Update is called once per frame
		// ------------------------------------------------------------------------
		void Update ()
		{
		}	
	
		// ------------------------------------------------------------------------
		// Class Functions
		// ------------------------------------------------------------------------
	
		// show or hide settings menu
		// ------------------------------------------------------------------------	
		public void toggle()
		{
			// invert state variable
			state = !state;
		
			// Resets the overlay to half-transparent black. fadeFader then overwrites the alpha
			// with its start level.
			closeFader.GetComponent<Image>().color = new Color (0, 0, 0, 0.5f);
	
			if(state == true)
			{
				backboard.gameObject.SetActive(true);
		
				StartCoroutine (fadeFader (0f, 0.5f));
		
				// Starting from zero scale keeps the popup from flashing at full size on the first
				// frame before the tween runs.
				backboard.gameObject.transform.localScale = new Vector2(0f, 0f);
	
				// iTween calls updateBackboard on this object every frame with a value from 0 to
				// the original scale. easeOutBack overshoots, so the popup briefly grows past its
				// original size.
				iTween.ValueTo(backboard.gameObject, iTween.Hash("from", 0f, "to", originalPopupScale, "time", 0.6f, "easetype", "easeOutBack", "onupdate", "updateBackboard", "onupdatetarget", gameObject));	
		
				ga.LogEvent ("Button", "Click", "Opened Settings", 1); // 1 is the value of the event. Category, action and label are strings.
			} 
			else
			{
				StartCoroutine (fadeFader (0.5f, 0f));
		
				// Closing only shrinks the backboard to zero. It stays active.
				iTween.ValueTo(backboard.gameObject, iTween.Hash("from", originalPopupScale, "to", 0f, "time", 0.3f, "easetype", "easeOutQuad", "onupdate", "updateBackboard", "onupdatetarget", gameObject));
		
				ga.LogEvent ("Button", "Click", "Closed Settings", 1); // 1 is the value of the event. Category, action and label are strings.
			}
		}
	
		public void togglePl()
		{
			plState = !plState;

			plCloseFader.GetComponent<Image>().color = new Color (0, 0, 0, 0.5f);
	
			if(plState == true)
			{
				// Every opening starts a fresh attempt: all images reset, all tappable, count
				// zero.
				foreach(Image matchImg in matchImages)
				{
					matchImg.GetComponent<Button>().interactable = true;
				}
		
				foreach(Image matchImg in matchImages)
				{
					matchImg.sprite = originalImage;
				}
				currentCount = 0;
	
				StartCoroutine (fadePlFader (0f, 0.5f));
		
				plBackboard.gameObject.transform.localScale = new Vector2(0f, 0f);
	
				iTween.ValueTo(plBackboard.gameObject, iTween.Hash("from", 0f, "to", originalPlPopupScale, "time", 0.6f, "easetype", "easeOutBack", "onupdate", "updatePlBackboard", "onupdatetarget", gameObject));	
		
				ga.LogEvent ("Button", "Click", "Opened Parental Lock", 1); // 1 is the value of the event. Category, action and label are strings.	
			} 
			else
			{
				StartCoroutine (fadePlFader (0.5f, 0f));
		
				iTween.ValueTo(plBackboard.gameObject, iTween.Hash("from", originalPlPopupScale, "to", 0f, "time", 0.3f, "easetype", "easeOutQuad", "onupdate", "updatePlBackboard", "onupdatetarget", gameObject));
		
				ga.LogEvent ("Button", "Click", "Closed Parental Lock", 1); // 1 is the value of the event. Category, action and label are strings.
			}	
		}
	
		public void toggleShowXmasPopup()
		{
			xmasPopupState = !xmasPopupState;
			closeFader.GetComponent<Image>().color = new Color (0, 0, 0, 0.5f);
	
			if(xmasPopupState == true)
			{
				xmasPopupBackboard.gameObject.SetActive(true);
				
				StartCoroutine (fadeFader (0f, 0.5f));
				
				xmasPopupBackboard.gameObject.transform.localScale = new Vector2(0f, 0f);
				
				iTween.ValueTo(xmasPopupBackboard.gameObject, iTween.Hash("from", 0f, "to", originalXmasPopupScale, "time", 0.6f, "easetype", "easeOutBack", "onupdate", "updateXmasPopupBackboard", "onupdatetarget", gameObject));	
				
				ga.LogEvent ("Button", "Click", "Opened Xmas Popup", 1); // 1 is the value of the event. Category, action and label are strings.
			} 
			else
			{
				StartCoroutine (fadeFader (0.5f, 0f));
				
				iTween.ValueTo(xmasPopupBackboard.gameObject, iTween.Hash("from", originalXmasPopupScale, "to", 0f, "time", 0.3f, "easetype", "easeOutQuad", "onupdate", "updateXmasPopupBackboard", "onupdatetarget", gameObject));
				
				ga.LogEvent ("Button", "Click", "Closed Xmas Popup", 1); // 1 is the value of the event. Category, action and label are strings.
			}
		}
	
		// tween the xmaspopup corebackground
		// ------------------------------------------------------------------------
		void updateXmasPopupBackboard(float inputValue) 
		{
			xmasPopupBackboard.gameObject.transform.localScale = new Vector2 (inputValue,inputValue);
			// Alpha follows the same value as scale, so the popup fades in as it grows. For
			// example, a value of 0.5 gives half size at half opacity.
			xmasPopupBackboard.GetComponent<Image>().color = new Color (1,1,1,inputValue);
		}
	
		// update corebackground on tween
		// ------------------------------------------------------------------------
		void updateBackboard(float inputValue) 
		{
			backboard.gameObject.transform.localScale = new Vector2 (inputValue,inputValue);
			// Alpha follows the same value as scale, so the popup fades as it grows or shrinks.
			backboard.GetComponent<Image>().color = new Color (1,1,1,inputValue);
		}
	
		// disable all buttons and toggles used on the nav bar and settings menu
		// ------------------------------------------------------------------------
		void switchOffButtons()
		{
			foreach(Toggle toggle in allToggles)
			{
				toggle.enabled = false;
			}
			foreach(Button button in allButtons)
			{
				button.enabled = false;
			}
		}
	
		// enable all buttons and toggles used on the nav bar and settings menu
		//-------------------------------------------------------------------------
		void switchOnButtons()
		{
			foreach(Toggle toggle in allToggles)
			{
				toggle.enabled = true;
			}
			foreach(Button button in allButtons)
			{
				button.enabled = true;
			}	
		}
	
		// fade black overlay
		// ------------------------------------------------------------------------
		IEnumerator fadeFader(float startLevel, float endLevel)
		{
			float time = 0.5f;
			// speed 2 makes t run from 0 to 1 in 0.5 seconds of frame time.
			float speed = 1.0f / time;
		
			// end value
			float a = 0;
		
			Image closeFaderImage = closeFader.GetComponent<Image>();
			closeFaderImage.color = new Color(closeFaderImage.color.r, closeFaderImage.color.g, closeFaderImage.color.b, startLevel);
		
			// switch off special buttons
			switchOffButtons();
		
			// The overlay is activated only when fading in from zero, and deactivated only when
			// the fade ends at zero.
			if(startLevel == 0)
			{
				closeFader.gameObject.SetActive(true);	
			}
		
			// The loop stops before t reaches 1, so the exact end alpha is set after it.
			for (float t = 0; t < 1.0; t += Time.deltaTime * speed) 
			{
				a = Mathf.SmoothStep(startLevel, endLevel, t);
				closeFaderImage.color = new Color(closeFaderImage.color.r, closeFaderImage.color.g, closeFaderImage.color.b, a);
				yield return 0;
			}
		
			a = endLevel;

			closeFaderImage.color = new Color(closeFaderImage.color.r, closeFaderImage.color.g, closeFaderImage.color.b, a);
		
			if(endLevel == 0)
			{
				closeFader.gameObject.SetActive(false);	
			}
		
			// switch on special buttons
			switchOnButtons();
		}

		IEnumerator fadePlFader(float startLevel, float endLevel)
		{
			float time = 0.5f;
			float speed = 1.0f / time;
			
			// end value
			float a = 0;
			
			Image closeFaderImage = plCloseFader.GetComponent<Image>();
			closeFaderImage.color = new Color(closeFaderImage.color.r, closeFaderImage.color.g, closeFaderImage.color.b, startLevel);
	
			if(startLevel == 0)
			{
				plCloseFader.gameObject.SetActive(true);	
			}
			
			for (float t = 0; t < 1.0; t += Time.deltaTime * speed) 
			{
				a = Mathf.SmoothStep(startLevel, endLevel, t);
				closeFaderImage.color = new Color(closeFaderImage.color.r, closeFaderImage.color.g, closeFaderImage.color.b, a);
				yield return 0;
			}
			
			a = endLevel;
			
			closeFaderImage.color = new Color(closeFaderImage.color.r, closeFaderImage.color.g, closeFaderImage.color.b, a);
			
			if(endLevel == 0)
			{
				plCloseFader.gameObject.SetActive(false);	
			}	
		}
		// close settings menu
		// ------------------------------------------------------------------------
		public void close()
		{
			// Acts only while the menu is open. The toggle is switched off and state is marked
			// closed.
			if(state == true)
			{
				settingsToggle.isOn = false;
				state = false;	
			}
		}
	
		// toggle voice over
		// ------------------------------------------------------------------------
		public void toggleVoiceOver()
		{
			voiceOver = !voiceOver;
			DataManager.Instance.setVoiceOver(voiceOver);
			DataManager.Instance.getVoiceOver();
			
			SoundManager.Instance.PlayRandomSfx(switchSFX,false);
			
			if(Debug.isDebugBuild) Debug.Log("Voice Over...");	
	
			ga.LogEvent ("Button", "Click", "Toggle VoiceOver", 1); // 1 is the value of the event. Category, action and label are strings.	
		}
	
		// toggle to turnoff xmas popup
		// ------------------------------------------------------------------------
		public void turnOffXmasPopup()
		{
			// Flips the stored holiday flag. Start reads it next launch to decide whether the
			// December popup appears.
			xmasMessageVisible = !xmasMessageVisible;
			
			DataManager.Instance.setXmasMessageVisible(xmasMessageVisible);
			DataManager.Instance.getXmasMessageVisible();
	
			if(Debug.isDebugBuild) Debug.Log("Xmas Popup... " + DataManager.Instance.getXmasMessageVisible());
	
			ga.LogEvent ("Button", "Click", "Toggled XmasPopup", 1); // 1 is the value of the event. Category, action and label are strings.
		}
	
		// open credits screen
		// ------------------------------------------------------------------------
		public void viewCredits()
		{
			ga.LogEvent ("Button", "Click", "View Credits", 1); // 1 is the value of the event. Category, action and label are strings.	
		
			if(Debug.isDebugBuild) Debug.Log("View Credits...");
	
			NavigationButtonController.GotoCredits();
		}
	
		// open parental lock then send email
		// ------------------------------------------------------------------------
		public void contactDeveloper()
		{
			ga.LogEvent ("Button", "Click", "Contact Developer", 1); // 1 is the value of the event. Category, action and label are strings.	
			
			openParentalPopup();
			// target is set after togglePl. togglePl never reads it, so the order here is
			// harmless.
			target = "contactdev";
		}
	
		// open parental lock then open store
		// ------------------------------------------------------------------------
		public void gotoShop () 
		{
			ga.LogEvent ("Button", "Click", "Shop Button", 1); // 1 is the value of the event. Category, action and label are strings.
							
			openParentalPopup();
			target = "shop";
		}
	
		// generate random parental lock challenge and show parental lock
		// ------------------------------------------------------------------------
		void openParentalPopup()
		{
			generateRandPl();
			togglePl();
		}
	
		// hide parental lock challenge
		// ------------------------------------------------------------------------
		public void closeParentalPopup()
		{
			// Only acts while the gate is open, so a second call doesn't reopen it through
			// togglePl.
			if(plState == true)
			{
				target = string.Empty;
		
				foreach(Image matchImg in matchImages)
				{
					matchImg.sprite = originalImage;
				}
	
				togglePl();
			}
		}

		public void closeXmasPopup()
		{
			if(xmasPopupState == true)
			{
				toggleShowXmasPopup();
			}
		}
	
		// update parental lock challenge popup on tween
		// ------------------------------------------------------------------------
		void updatePlBackboard(float inputValue) 
		{
			plBackboard.gameObject.transform.localScale = new Vector2 (inputValue,inputValue);
			plBackboard.GetComponent<Image>().color = new Color (1,1,1,inputValue);
	
			// GetComponentsInChildren includes plBackboard's own Image and skips inactive
			// children. Every visible image in the gate fades with the scale.
			Image[] images = plBackboard.GetComponentsInChildren<Image>();
	
			foreach(Image img in images)
			{
				img.color = new Color (1,1,1,inputValue);
			}
		}
		
		// generate parental lock challenge
		// ------------------------------------------------------------------------
		void generateRandPl()
		{
			reshuffle(plOrderToChooseFrom);
			// Rejects the in-order answer 1,2,3,4 and shuffles again, so the challenge is never
			// the obvious sequence. This needs at least four entries. With the four values 1 to 4,
			// each pass has a 1 in 24 chance of repeating.
			if(plOrderToChooseFrom[0] == 1 && plOrderToChooseFrom[1] == 2 && plOrderToChooseFrom[2] == 3 && plOrderToChooseFrom[3] == 4)
			{
				generateRandPl();
			}
	
			// Only the first four entries are shown, because checkCurrentOrder completes after
			// exactly four correct taps.
			plText.text = plOrderToChooseFrom[0] + " • " + plOrderToChooseFrom[1] + " • " + plOrderToChooseFrom[2] + " • " + plOrderToChooseFrom[3];
		}
	
		// generate random complete challenge (2,3,4,1)
		// ------------------------------------------------------------------------
		void reshuffle(List<int> inputInt)
		{
			// Swaps each slot with a random slot at or after it. Random.Range(int, int) excludes
			// the max, so the index runs from i to Count - 1 and every order is equally likely.
			for(int i= 0; i < inputInt.Count; i++)
			{
				int temp = inputInt[i];
				int randomIndex = Random.Range(i, inputInt.Count);
				inputInt[i] = inputInt[randomIndex];
				inputInt[randomIndex] = temp;
			}
		}
	
		// checks current parental lock challenge
		// ------------------------------------------------------------------------
		public void checkCurrentOrder(int currentId)
		{
			// currentId is 1-based and also picks the image (matchImages[currentId - 1]). A tap
			// counts only if it equals the next number in the shown order.
			if(currentId == plOrderToChooseFrom[currentCount])
			{
				matchImages[currentId - 1].sprite = swapImage;
				// A matched image stops being tappable, so the same number can't be counted twice.
				matchImages[currentId - 1].GetComponent<Button>().interactable = false;
				currentCount++;
		
				// Four correct taps in a row finish the challenge. The action taken depends on
				// target, which gotoShop or contactDeveloper set when the gate opened.
				if(currentCount == 4)
				{
					if(target == "shop")
					{
						// goto the store
						NavigationButtonController.gotoStore();
				
						ga.LogEvent ("Gateway", "Correct Gateway Combination", "Parental Gateway", 1); // 1 is the value of the event. Category, action and label are strings.
					}
					else if(target == "contactdev")
					{
						Application.OpenURL("mailto:info@studio.example?Subject=Enquiry%20from%20DaisyChain%20iOS%20app");
					}			

					// closeParentalPopup clears target, so a later gate can't reuse this
					// destination. currentCount is zeroed afterwards for the next attempt.
					closeParentalPopup();
					currentCount = 0;
				}
			}
			else
			{
				// Any wrong tap resets every image and the count, so the whole order must be
				// entered again from the start.
				foreach(Image matchImg in matchImages)
				{
					matchImg.sprite = originalImage;
					matchImg.GetComponent<Button>().interactable = true;
				}
				currentCount = 0;
			}
		}

		// play free in app video
		// ------------------------------------------------------------------------
		public void playVideo(){

			// The film opens only when the file is in persistentDataPath and the player owns at
			// least one short_film_item_id. Otherwise it falls through to the shop, behind the
			// parental gate.
			if(System.IO.File.Exists(Application.persistentDataPath + "/daisychain-shortfilm.mp4") && StoreInventory.GetItemBalance("short_film_item_id") >= 1)
			{
				Application.OpenURL(Application.persistentDataPath + "/daisychain-shortfilm.mp4");
			}
			else
			{
				gotoShop();
			}

		}

		// triggers when video played
		// ------------------------------------------------------------------------
		void PlayVideoFinished (VoxelBusters.NativePlugins.ePlayVideoFinishReason _reason)
		{
			MonoBehaviour.print ("Request to play video finished. Reason for finish is " + _reason + ".");
		}
	}

}
