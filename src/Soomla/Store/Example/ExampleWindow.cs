/*
 * Initializes the Soomla store, keeps this object across scene loads and shows ownership of one
 * non-consumable item in a Text found by name. A purchase event refreshes that status and starts a
 * coroutine that downloads a video with progress shown in the text, then writes it under
 * Application.persistentDataPath. Buy and restore are public entry points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine.UI;

namespace Soomla.Store.Example
{
	public class ExampleWindow : MonoBehaviour
	{		
	public Text testIAPText;
	public float totTime;
	public bool shortfilmIAPOwned;
	public float secTime = 2.0f;
	
	private string encryptedPassword;
	private byte[] rawFormData;
	
	private string enteredUsername = "YOUR_USERNAME";
	private string enteredPassword = "YOUR_PASSWORD";
	
	private void Start()
	{	
		PlayerPrefs.DeleteAll();
		DontDestroyOnLoad(transform.gameObject);
		
		// Handlers are subscribed only when this call initializes the store, so if the store was
		// already initialized, purchase events are not handled here.
		if (!SoomlaStore.Initialized) {  // This protects us from calling Initialize more than once
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreIntitialized;
			StoreEvents.OnItemPurchased += onItemPurchased;
			SoomlaStore.Initialize (new ExampleAssets ());
		}
			
		// GameObject.Find returns null when no object has this name, and GetComponent on null then
		// throws.
		testIAPText = GameObject.Find("testIAPText").GetComponent<Text>();
		CheckIAP_PurchaseStatus();
		
	}
	public void onSoomlaStoreIntitialized(){}
	/// <summary>
	/// This object survives loads, but scene 0's Text is a new instance each time, so the reference
	/// is looked up again.
	/// </summary>
	void OnLevelWasLoaded (int level) {
		if(level == 0){
			testIAPText = GameObject.Find("testIAPText").GetComponent<Text>();
		}
	}
	
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload) 
	{
		CheckIAP_PurchaseStatus();
		
		StartCoroutine(downloadVideo());
	}
	
	IEnumerator downloadVideo(){
		WWWForm form = new WWWForm();
		 form.AddField("username", string.Empty);
		 form.AddField("password", string.Empty);
		 rawFormData = form.data;
		
		Dictionary <string,string> header = new Dictionary<string, string>();
		// Basic authentication: Base64 of "username:password" in ASCII bytes.
		header.Add("Authorization","Basic " + System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(enteredUsername + ":" + enteredPassword)));
		
		string url = "https://content.example/appcontent/shortfilm-1080p.mp4";
		// Passing form data makes this a POST request carrying the header above.
		WWW www = new WWW(url, rawFormData, header);  					
		// Yields one frame per pass; Ceil shows progress 0.421 as 43%.
		do
		{
			if(testIAPText){
				testIAPText.text = "downloading: " + Mathf.Ceil(www.progress * 100) + "%";
			}
			yield return 0;
		}while (www.progress < 1.0f && !www.isDone);
		
		// Waits until the request finishes before its error or bytes are read.
		yield return www;
		if(!String.IsNullOrEmpty(www.error))
		{
			if(Debug.isDebugBuild) Debug.Log(www.error);
			yield break;
		}
		if(Mathf.Ceil(www.progress * 100) == 100 && testIAPText){
			testIAPText.text = "download complete!";
		}
		
		saveFile(www);
	}
	
	/// <summary>
	/// WriteAllBytes creates or overwrites the file, so a later download replaces the earlier one.
	/// </summary>
	void saveFile(WWW inputWWW){
		//WRITE MOVIE TO EXTERNAL DATA PATH
		File.WriteAllBytes(Application.persistentDataPath + "/daisychain-shortfilm.mp4", inputWWW.bytes);
			
		inputWWW.Dispose();//attempt to clear memory
		Resources.UnloadUnusedAssets();	
		System.GC.Collect();
	}
	
	void playVideo(){
		if (File.Exists(Application.persistentDataPath + "/daisychain-shortfilm.mp4"))
		{
		}

	}
	
	
	void proteinCheckPurchase(){
		if(testIAPText != null){
			//since this is our only product, do this check
			if(!shortfilmIAPOwned){
				testIAPText.text = "not purchased";
			}
			
			if(shortfilmIAPOwned){
				testIAPText.text = "purchased!";
			}
		}
	}
	
	/// <summary>
	/// Sets the flag only when the balance is at least 1 and never clears it, so the text changes
	/// only in that case.
	/// </summary>
	void CheckIAP_PurchaseStatus(){
		//TEST/CHECK FOR NON-CONSUMABLES
		if (StoreInventory.GetItemBalance("short_film_item_id") >= 1) {
			shortfilmIAPOwned = true;
			proteinCheckPurchase();
		}
	}
	
	//attempt purchase
	public void buyShortFilm(){
		// The outcome is handled through the onItemPurchased subscription, not a return value;
		// exceptions are only logged in debug builds.
		try{
			if(Debug.isDebugBuild) Debug.Log("attempt to purchase");
			
			//NON-CONSUMABLES
			StoreInventory.BuyItem("short_film_item_id");
		} catch(Exception ex)
		{	
			if(Debug.isDebugBuild) Debug.Log("SOOMLA/UNITY" + ex.Message);
		}
	}
	
	//attempt a restore
	public void restoreShortFilm(){
		try{
			SoomlaStore.RestoreTransactions();
		} catch(Exception ex)
		{	
			if(Debug.isDebugBuild) Debug.Log("SOOMLA/UNITY" + ex.Message);
		}
	}
	
	
	}
}
