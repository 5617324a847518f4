/*
 * Drives the short-film store screen. On Start it reads the store controller's download flag,
 * whether the video file is in persistent storage and the owned item balance, then shows the
 * purchase, restore, download or play buttons to match. The poster button applies the same checks:
 * buy when none is owned, play when the file and item are both present, or start a download. Buy
 * and restore slide both buttons 40 local units down with iTween and write a progress message.
 * After one frame, a "Store" screen view is logged to analytics.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;       
using Soomla.Store;
using System.IO;
using System;
using VoxelBusters.NativePlugins;

namespace Soomla.Store.Example{       
	public class StoreLevelController : MonoBehaviour {

		public GoogleAnalyticsV3 ga;
		// The IAP progress text
		public Text IAPProgressText;
        
        public Button purchaseShortFilmPosterButton;
        
        public Button purchaseShortFilmButton;
        public Button restoreShortFilmButton;
        
        public Button playShortFilmButton;
        public Button downloadShortFilmButton;
        public float originalPurchaseButtonPosY;
        public float originalRestoreButtonPosY;
        public float finalPurchaseButtonPosY;
        public float finalRestoreButtonPosY;

        private StoreController storeController;

		/// <summary>
		/// storeController stays null when no object named StoreController exists, so Start and
		/// filmPosterBtn repeat the lookup by name before using it.
		/// </summary>
		void Awake () {
//Cache a reference of the store component
			if(GameObject.Find("StoreController") != null){
				storeController = GameObject.Find("StoreController").GetComponent<StoreController>();
			}
		}

		IEnumerator Start () {
			 DataManager.Instance.getVoiceOver();
			
			originalPurchaseButtonPosY = purchaseShortFilmButton.transform.localPosition.y;
			originalRestoreButtonPosY =  restoreShortFilmButton.transform.localPosition.y;
			// These targets sit 40 local units below the starting positions, and buy and restore
			// tween the buttons to them over one second.
			finalPurchaseButtonPosY = purchaseShortFilmButton.transform.localPosition.y - 40;
			finalRestoreButtonPosY = restoreShortFilmButton.transform.localPosition.y - 40;
			
   			if(GameObject.Find("StoreController") != null){
				// While a download runs, buy, restore and download are hidden and the poster is
				// disabled so nothing is bought or fetched twice. The checks below can still
				// change visibility.
				if(storeController.shortFilmIsDownloading){
					if(purchaseShortFilmButton)
						purchaseShortFilmButton.gameObject.SetActive(false);
					if(restoreShortFilmButton)
						 restoreShortFilmButton.gameObject.SetActive(false);
					if(downloadShortFilmButton)
						 downloadShortFilmButton.gameObject.SetActive(false);
						 
					if(purchaseShortFilmPosterButton)
						purchaseShortFilmPosterButton.interactable = false;
				} 
				// Owned and already on disk: only the play button is offered.
				if(File.Exists(Application.persistentDataPath + "/daisychain-shortfilm.mp4") && StoreInventory.GetItemBalance("short_film_item_id")>=1){
				
				   if(IAPProgressText)
						IAPProgressText.gameObject.SetActive(false);
					
					if(purchaseShortFilmButton)
						purchaseShortFilmButton.gameObject.SetActive(false);
					if(restoreShortFilmButton)
						 restoreShortFilmButton.gameObject.SetActive(false);
					if(playShortFilmButton)
						 playShortFilmButton.gameObject.SetActive(true);
					
				}else if(!storeController.shortFilmIsDownloading && !File.Exists(Application.persistentDataPath + "/daisychain-shortfilm.mp4")
						 && StoreInventory.GetItemBalance("short_film_item_id")>=1){
					
					   if(purchaseShortFilmButton)
							purchaseShortFilmButton.gameObject.SetActive(false);
						if(restoreShortFilmButton)
							 restoreShortFilmButton.gameObject.SetActive(false);
						
						if(downloadShortFilmButton)
							 downloadShortFilmButton.gameObject.SetActive(true);
				} else if(StoreInventory.GetItemBalance("short_film_item_id")>=1){
					
						if(IAPProgressText.text == string.Empty)
							IAPProgressText.text = "Restoring purchase, please wait.";
						
						if(purchaseShortFilmButton)
							purchaseShortFilmButton.gameObject.SetActive(false);
						if(restoreShortFilmButton)
							 restoreShortFilmButton.gameObject.SetActive(false);
				} 
			}
			
			// The analytics lookup waits until the end of the first frame.
			yield return new WaitForEndOfFrame();
			
			ga = FindObjectOfType<GoogleAnalyticsV3>().GetComponent<GoogleAnalyticsV3>();
        	ga.LogScreen("Store");
			
			yield return new WaitForSeconds(1.0f);
     	}
		
		public void filmPosterBtn(){
			if(GameObject.Find("StoreController") != null){
				
				// These checks are separate ifs. With a balance of 0 neither later branch matches,
				// since both need at least one item.
				if(StoreInventory.GetItemBalance("short_film_item_id") == 0){
					buyShortFilm();
				}
				
				if(File.Exists(Application.persistentDataPath + "/daisychain-shortfilm.mp4") && StoreInventory.GetItemBalance("short_film_item_id")>=1){
					
					playVideo();
					
				}else if(!storeController.shortFilmIsDownloading && !File.Exists(Application.persistentDataPath + "/daisychain-shortfilm.mp4") 
						 && StoreInventory.GetItemBalance("short_film_item_id")>=1){
					
					downloadShortFilm();
					
				}
			}
		}
		
		public void buyShortFilm(){
			
			// Failures are swallowed, and only debug builds log their message.
			try{
				if(Debug.isDebugBuild) Debug.Log("attempt to purchase");
				IAPProgressText.text = "Connecting, please wait.";
	            iTween.MoveTo(purchaseShortFilmButton.gameObject, iTween.Hash("y", finalPurchaseButtonPosY, "islocal", true, "time", 1.0f) );
	            iTween.MoveTo(restoreShortFilmButton.gameObject, iTween.Hash("y", finalRestoreButtonPosY, "islocal", true, "time", 1.0f) );

				StoreInventory.BuyItem("short_film_item_id");
			}catch(Exception ex){
				if(Debug.isDebugBuild) Debug.Log("SOOMLA/UNITY" + ex.Message);
			}
		}
		public void restoreShortFilm(){
			
     		try{
				// Restoring is started before the UI changes, so if RestoreTransactions throws,
				// the message and tweens are skipped.
				SoomlaStore.RestoreTransactions();
			
	            IAPProgressText.text = "Connecting, please wait.";
				iTween.MoveTo(purchaseShortFilmButton.gameObject, iTween.Hash("y", finalPurchaseButtonPosY, "islocal", true, "time", 1.0f) );
           		iTween.MoveTo(restoreShortFilmButton.gameObject, iTween.Hash("y", finalRestoreButtonPosY, "islocal", true, "time", 1.0f) );
			}catch(Exception ex){
				if(Debug.isDebugBuild) Debug.Log("SOOMLA/UNITY" + ex.Message);
			}
		}
		
		public void playVideo(){
				
				if(File.Exists(Application.persistentDataPath + "/daisychain-shortfilm.mp4")){
					// The local file path is handed to the platform's URL handler to play.
					Application.OpenURL(Application.persistentDataPath + "/daisychain-shortfilm.mp4");
				}else{
					if(Debug.isDebugBuild) Debug.LogWarning("no file to play?");
				}
				
		}
		
		/// <summary>
		/// Only logs the finish reason, and only in debug builds.
		/// </summary>
		void PlayVideoFinished(ePlayVideoFinishReason _reason)
		{
			
			// Check flags for debuggin.
			if(Debug.isDebugBuild) print("Request to play video finished. Reason for finish is " + _reason+ ".");
		}
		
		public void downloadShortFilm(){
			// The coroutine is hosted on storeController, so the download lives with that object
			// rather than this screen's.
			storeController.StartCoroutine(storeController.downloadVideo());
		}
		
		public void gotoShop(){
			
			Application.OpenURL("http://www.shop.example/store");
		}
	
	
	}
}
