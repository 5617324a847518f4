/*
 * A persistent singleton that drives the short-film in-app purchase. It registers Soomla store
 * event handlers, takes its UI references from the scene's StoreLevelController, and reacts to
 * purchases, cancellations, restores and errors by updating the progress text and buttons. A
 * completed purchase rechecks the item balance and starts downloadVideo, a coroutine that fetches
 * the film over WWW with a stall timeout. A finished download is handed to saveFile.
 * shortFilmIsDownloading marks a running download.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Text;
using System;
using System.IO;
using System.Collections.Generic;

namespace Soomla.Store.Example
{
	
	public class StoreController : MonoBehaviour
	{
		/// <summary>
		/// Set by the first instance's Awake; later copies are destroyed, so the same object and
		/// its handlers survive scene loads.
		/// </summary>
		public static StoreController Instance {get; private set; }
		[HideInInspector]
		public GoogleAnalyticsV3 ga;
		
		public Text IAPProgressText;
		public float totTime;
		
		public bool shortfilmIAPOwned = false;
		public bool shortFilmIsDownloading = false;
		
		private Button purchaseShortFilmPosterButton;
		private Button purchaseShortFilmButton;
		private Button restoreShortFilmButton;
		private Button playShortFilmButton;
		private Button downloadShortFilmButton;
		
		private string enteredUsername = "YOUR_USERNAME";
		private string enteredPassword = "YOUR_PASSWORD";
		private string encryptedPassword;
		byte[] rawFormData;
		
		bool paused;
		
		float originalPurchaseButtonPosY;
		float originalRestoreButtonPosY;
		float finalPurchaseButtonPosY;
		float finalRestoreButtonPosY;
		
		StoreLevelController storeLevelController;
		
		private void Awake(){
			
			if(Instance != null){
				// Destroy is deferred to the end of the frame, so the lines after this branch
				// still run for the duplicate.
				Destroy(this.gameObject);
			}else{
				Instance = this;
				name = "StoreController";
				DontDestroyOnLoad(this.gameObject);
			}
			
			Application.targetFrameRate = 60;
			paused = false;
		}
		
		void Start(){
			if(GameObject.Find("StoreLevelController") != null){
				storeLevelController = GameObject.Find("StoreLevelController").GetComponent<StoreLevelController>();
			}
			// Subscribing and Initialize both happen only while SoomlaStore reports itself
			// uninitialized.
			if (!SoomlaStore.Initialized) {
				StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreIntitialized;
				StoreEvents.OnItemPurchased += onItemPurchased;
				StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
				StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
				StoreEvents.OnUnexpectedStoreError += onUnexpectedStoreError;
				SoomlaStore.Initialize(new ExampleAssets());
			}
			
			if(storeLevelController != null){
				IAPProgressText = storeLevelController.IAPProgressText;
				purchaseShortFilmPosterButton = storeLevelController.purchaseShortFilmPosterButton;
				purchaseShortFilmButton = storeLevelController.purchaseShortFilmButton;
				restoreShortFilmButton = storeLevelController.restoreShortFilmButton;
				playShortFilmButton = storeLevelController.playShortFilmButton;
				downloadShortFilmButton = storeLevelController.downloadShortFilmButton;
				
				originalPurchaseButtonPosY = storeLevelController.purchaseShortFilmButton.transform.localPosition.y;
				originalRestoreButtonPosY = storeLevelController.restoreShortFilmButton.transform.localPosition.y;
				// The lowered positions sit 40 local units below the originals. The originals are
				// the targets the buttons tween back to after a cancel or an empty restore.
				finalPurchaseButtonPosY = storeLevelController.purchaseShortFilmButton.transform.localPosition.y - 40;
				finalRestoreButtonPosY = storeLevelController.restoreShortFilmButton.transform.localPosition.y - 40;
			}
			
			// Runs even without a StoreLevelController, so a purchase owned earlier sets
			// shortfilmIAPOwned at startup.
			CheckIAP_PurchaseStatus();
		}
		
		public void onSoomlaStoreIntitialized(){
		}
		
		/// <summary>
		/// Objects from the previous scene are gone while this one persists, so each Store scene
		/// load fetches the references again. Here the StoreLevelController object must exist,
		/// since the result of Find is used without a check.
		/// </summary>
		void OnLevelWasLoaded(int level)
		{
			if (Application.loadedLevelName == "Store") {
				storeLevelController = GameObject.Find("StoreLevelController").GetComponent<StoreLevelController>();
				IAPProgressText = storeLevelController.IAPProgressText;
				purchaseShortFilmPosterButton = storeLevelController.purchaseShortFilmPosterButton;
				purchaseShortFilmButton = storeLevelController.purchaseShortFilmButton;
				restoreShortFilmButton = storeLevelController.restoreShortFilmButton;
				playShortFilmButton = storeLevelController.playShortFilmButton;
				downloadShortFilmButton = storeLevelController.downloadShortFilmButton;
				
				originalPurchaseButtonPosY = storeLevelController.purchaseShortFilmButton.transform.localPosition.y;
				originalRestoreButtonPosY = storeLevelController.restoreShortFilmButton.transform.localPosition.y;
				finalPurchaseButtonPosY = storeLevelController.purchaseShortFilmButton.transform.localPosition.y - 40;
				finalRestoreButtonPosY = storeLevelController.restoreShortFilmButton.transform.localPosition.y - 40;
			}
		}
		
		public void onRestoreTransactionsStarted(){
			if(IAPProgressText){
				IAPProgressText.text = "Restoring, please wait.";
			}
		}
		
		public void onRestoreTransactionsFinished(bool success){
			// On failure, any connection other than a local area network reads as a network error.
			// Only on such a network is a failure read as no purchases found, and the buttons are
			// tweened back over one second.
			if (success){
			}else if(Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork){
				if(IAPProgressText){
					IAPProgressText.text = "Unexpected error. Check network connection and please try again.";
				}
			}else{ //no IAP purchases found
				if(IAPProgressText){
					IAPProgressText.text = "No purchases found.";
				}
				
				if(purchaseShortFilmButton){
					iTween.MoveTo (purchaseShortFilmButton.gameObject, iTween.Hash ("y", originalPurchaseButtonPosY, "islocal", true, "time", 1.0f));
				}
				
				if(restoreShortFilmButton){
					iTween.MoveTo (restoreShortFilmButton.gameObject, iTween.Hash ("y", originalRestoreButtonPosY, "islocal", true, "time", 1.0f));
				}
			}
		}
		
		public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi){
			if(IAPProgressText){
				IAPProgressText.text = string.Empty;
			}
			
			// Unlike the other handlers, these tweens do not check the buttons, so both must be
			// set when a cancel arrives.
			iTween.MoveTo (purchaseShortFilmButton.gameObject, iTween.Hash ("y", originalPurchaseButtonPosY, "islocal", true, "time", 1.0f));
			iTween.MoveTo (restoreShortFilmButton.gameObject, iTween.Hash ("y", originalRestoreButtonPosY, "islocal", true, "time", 1.0f));
		}
		
		public void onItemPurchased(PurchasableVirtualItem pvi, string payload){
			// The balance is rechecked first, so shortfilmIAPOwned is true before the download
			// starts.
			CheckIAP_PurchaseStatus();
			StartCoroutine(downloadVideo());
		}

		public IEnumerator downloadVideo(){

			// The purchase, restore and download buttons are hidden and the poster button is
			// disabled, so no second request can start during the download.
			if(IAPProgressText){
				IAPProgressText.text = "Connecting, please wait.";
			}
			if(purchaseShortFilmButton){
				purchaseShortFilmButton.gameObject.SetActive(false);
			}
			if(restoreShortFilmButton){
				restoreShortFilmButton.gameObject.SetActive(false);
			}
			if(purchaseShortFilmPosterButton){
				purchaseShortFilmPosterButton.interactable = false;
			}
			if(downloadShortFilmButton){
				downloadShortFilmButton.gameObject.SetActive(false);
			}
			
			WWWForm form = new WWWForm();
			form.AddField("username", "");
			form.AddField("password", "");
			
			// Non-null form data makes WWW send a POST.
			rawFormData = form.data;
			
			Dictionary<string,string> header = new Dictionary<string,string>();
			// Basic authentication: the ASCII bytes of the username, a colon and the password,
			// encoded in Base64.
			header.Add("Authorization", "Basic " + Convert.ToBase64String( System.Text.Encoding.ASCII.GetBytes( enteredUsername + ":" + enteredPassword ) ) );
			
			string newURL;
			// Screens narrower than 1280 pixels get the smaller file.
			if(Screen.width < 1280){
				newURL = "https://films.example/appcontent/shortfilm-asd.mp4";
			}else{
				newURL = "https://films.example/appcontent/shortfilm-ahd.mp4";
			}
			
			www = new WWW(newURL, rawFormData, header);
			
			int prevProgress = 0;
			int currentProgress = 0;
			
			shortFilmIsDownloading = true;
			
			// The stall timeout: downloadTimer resets whenever the whole percentage changes and
			// adds up frame time otherwise. A download therefore aborts only after 10 seconds
			// without reaching the next percent, not after 10 seconds in total.
			float maxDownloadTime = 10f;
			float downloadTimer = 0f;
			
			do{
				// Example: progress 0.423 gives Ceil(42.3) = 43.
				currentProgress = (int) Mathf.Ceil(www.progress * 100);
				if(prevProgress != currentProgress){
					downloadTimer = 0f;
					if(IAPProgressText){
						IAPProgressText.text = "Downloading: " + Mathf.Ceil(www.progress * 100) + "%";
					}
				}else{
					downloadTimer += Time.deltaTime;
					if(downloadTimer > maxDownloadTime){
						if(IAPProgressText){
							IAPProgressText.text = "Error: download timed out.\nPlease try again";
						}
						// On timeout the request is disposed and memory is freed. The download and
						// poster buttons come back for a retry, while the purchase and restore
						// buttons stay hidden.
						www.Dispose();
						www = null;
						
						Resources.UnloadUnusedAssets();
						
						GC.Collect();
						shortFilmIsDownloading = false;
						
						if(downloadShortFilmButton){
							downloadShortFilmButton.gameObject.SetActive(true);
							downloadShortFilmButton.interactable = true;
						}
						if(purchaseShortFilmPosterButton){
							purchaseShortFilmPosterButton.interactable = true;
						}
						yield break;
					}
				}
				prevProgress = currentProgress;
				yield return 0;
			}while(www.progress < 1 && !www.isDone);
			
			yield return www;
	     
	        if (!string.IsNullOrEmpty(www.error))
	        {
				if(Debug.isDebugBuild){
					Debug.Log(www.error);
				}
				
				if(IAPProgressText){
					// The error text is shown with one fixed fragment replaced by a line break.
					IAPProgressText.text = www.error.Replace(" films.example ", "\n");
				}
				
				if(downloadShortFilmButton){
					downloadShortFilmButton.gameObject.SetActive(true);
					downloadShortFilmButton.interactable = true;
				}
				if(purchaseShortFilmPosterButton){
					purchaseShortFilmPosterButton.interactable = true;
				}
				shortFilmIsDownloading = false;
				www.Dispose();
				www = null;
				
				Resources.UnloadUnusedAssets();
				
				GC.Collect();
				yield break;
			}
			// Success needs the request to be done and the rounded progress to be 100. The
			// progress text is then hidden and the play button shown before the bytes are written.
			if(www.isDone && Mathf.Ceil(www.progress * 100) == 100){
				shortFilmIsDownloading = false;
				if(IAPProgressText){
					IAPProgressText.text = "download complete!";
				}
				if(IAPProgressText){
					IAPProgressText.gameObject.SetActive(false);
				}
				
				if(playShortFilmButton){
					playShortFilmButton.gameObject.SetActive(true);
				}
				if(downloadShortFilmButton){
					downloadShortFilmButton.gameObject.SetActive(false);
				}
				if(purchaseShortFilmPosterButton){
					purchaseShortFilmPosterButton.interactable = true;
				}
				
				if(www != null){
					saveFile(www);
				}else{
					if(downloadShortFilmButton){
						downloadShortFilmButton.gameObject.SetActive(true);	
					}
					if(purchaseShortFilmPosterButton){
						purchaseShortFilmPosterButton.interactable = true;	
					}
					
				}
			}else{
				// Any other outcome only restores the download and poster buttons.
				if(downloadShortFilmButton){
					downloadShortFilmButton.gameObject.SetActive(true);
				}
				if(purchaseShortFilmPosterButton){
					purchaseShortFilmPosterButton.interactable = true;
				}
			}
	    }
		
		private void saveFile(WWW inputWWW){
			// Overwrites any earlier file of the same name in the persistent data folder, then
			// disposes the request passed in.
			File.WriteAllBytes(Application.persistentDataPath + "/daisychain-shortfilm.mp4", inputWWW.bytes);
			
			if(File.Exists(Application.persistentDataPath + "/daisychain-shortfilm.mp4")){
			}
			
			inputWWW.Dispose();
			
			Resources.UnloadUnusedAssets();
			
			GC.Collect();
		}
		
		void OnApplicationPause(bool pauseStatus) {
			paused = pauseStatus;
		}
		
		private void proteinCheckPurchase(){
			if(IAPProgressText != null){
				if(!shortfilmIAPOwned){
				}
				if(shortfilmIAPOwned){
				}
			}
		}
		
		void CheckIAP_PurchaseStatus(){
			// Any balance of one or more marks the film as owned; nothing here sets the flag back
			// to false.
			if (StoreInventory.GetItemBalance("short_film_item_id") >= 1){
				shortfilmIAPOwned = true;
				proteinCheckPurchase();
			}
		}
		
		public void onUnexpectedStoreError(int errorCode){
			// The error code is not inspected, so every store error shows the same network
			// message.
			if(IAPProgressText){
				IAPProgressText.text = "Unexpected error. Check network connection and please try again.";
			}
		}
		
		public float secTime= 2.0f;
		
		public WWW www;
	}
}
