/*
 * Tests the short-film purchase flow in the store scene, the film download from a local HTTP
 * server, the example store window, and the two push-notification paths. Store builds the menu and
 * store scenes, loads both, and leaves the level controller in the static field so tests can press
 * its buttons and read its texts. Serve starts a listener on a free loopback port and points WWW
 * at it. Download then runs frames until the controller stops downloading, collecting each
 * progress text shown. Downloads are checked through the single .mp4 file left in the persistent
 * data path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Parse;
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

public class StoreTests : Scene
{
	/// <summary>
	/// Set by the Store scene builder each time that scene loads; it stays null until Store has
	/// run.
	/// </summary>
	static StoreLevelController level;

	static StoreController Store()
	{
		Player.Scene("MainMenu", () => new GameObject("StoreController").AddComponent<StoreController>());
		Player.Scene("Store", () =>
		{
			level = new GameObject("StoreLevelController").AddComponent<StoreLevelController>();
			Fill(level);
			// Resting heights of 120 and 60, which the tests later expect the buttons to return
			// to.
			level.purchaseShortFilmButton.transform.localPosition = new Vector3(0, 120, 0);
			level.restoreShortFilmButton.transform.localPosition = new Vector3(0, 60, 0);
			level.playShortFilmButton.gameObject.SetActive(false);
			level.downloadShortFilmButton.gameObject.SetActive(false);
		});
		Player.Load("MainMenu");
		Player.Run(0.5f);
		Application.LoadLevel("Store");
		Player.Run(0.5f);
		return UnityEngine.Object.FindObjectOfType<StoreController>();
	}

	[Fact]
	public void TheFilmStaysLockedWhenTheMarketAnswersUnpaid()
	{
		StoreController store = Store();
		Assert.True(SoomlaStore.Initialized);
		Assert.Contains("Screen: Store", Player.log);

		level.filmPosterBtn();
		Assert.Contains("Store: buy short_film_item_id", Player.log);
		Player.Run(0.9f);
		// Partway through, 0.9 seconds in, the buy button sits between 79 and 82; at 2.1 seconds
		// it is back at 120.
		Assert.InRange(level.purchaseShortFilmButton.transform.localPosition.y, 79f, 82f);
		Player.Run(1.2f);
		Assert.Equal(120f, level.purchaseShortFilmButton.transform.localPosition.y, 3);
		Assert.Equal(60f, level.restoreShortFilmButton.transform.localPosition.y, 3);
		Assert.Equal(0, StoreInventory.GetItemBalance("short_film_item_id"));
		Assert.False(store.shortfilmIAPOwned || level.playShortFilmButton.gameObject.activeSelf || level.downloadShortFilmButton.gameObject.activeSelf);

		level.restoreShortFilm();
		Player.Run(0.9f);
		Assert.InRange(level.restoreShortFilmButton.transform.localPosition.y, 19f, 22f);
		Player.Run(1.2f);
		Assert.Equal(60f, level.restoreShortFilmButton.transform.localPosition.y, 3);
		// With nothing owned, the restore attempt ends with this message and a zero balance.
		Assert.Equal("No purchases found.", level.IAPProgressText.text);
		Assert.Equal(0, StoreInventory.GetItemBalance("short_film_item_id"));
	}

	/// <summary>A server on this machine that sends the film in two halves, or answers 404.</summary>
	static HttpListener Serve(byte[] film)
	{
		// Binding port 0 lets the system pick a free port. The TCP listener is stopped at once so
		// the HTTP listener can take that port.
		var free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		var server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		new Thread(() =>
		{
			while (server.IsListening)
			{
				HttpListenerContext context;
				// GetContext throws once the listener is closed at the end of a test's using
				// block, and returning here ends the thread.
				try { context = server.GetContext(); } catch (Exception) { return; }
				if (film == null) { context.Response.StatusCode = 404; context.Response.Close(); continue; }
				// The full length is declared up front and the first half is sent and flushed
				// before a 300 ms pause, so a mid-download progress such as 50% can be observed.
				context.Response.ContentLength64 = film.Length;
				context.Response.OutputStream.Write(film, 0, film.Length / 2);
				context.Response.OutputStream.Flush();
				Thread.Sleep(300);
				context.Response.OutputStream.Write(film, film.Length / 2, film.Length - film.Length / 2);
				context.Response.Close();
			}
		}) { IsBackground = true }.Start();
		WWW.server = "http://127.0.0.1:" + port;
		return server;
	}

	static List<string> Download(StoreController store)
	{
		var shown = new List<string>();
		// The first frame always runs. After that, frames continue only while downloading, up to
		// 600 frames, with 5 ms sleeps to give the server thread time.
		for (int i = 0; i < 600 && (i == 0 || store.shortFilmIsDownloading); i++)
		{
			Player.Frame();
			shown.Add(level.IAPProgressText.text);
			Thread.Sleep(5);
		}
		// One more frame, so the state after the download finishes is applied before the caller
		// checks it.
		Player.Frame();
		return shown;
	}

	[Fact]
	public void APurchasedFilmDownloadsAndPlays()
	{
		StoreController store = Store();
		// 200000 bytes cycling from 0 to 255, so a reordered or truncated write would fail the
		// byte comparison.
		byte[] film = Enumerable.Range(0, 200000).Select(i => (byte)i).ToArray();
		using (HttpListener server = Serve(film))
		{
			// The balance is granted before the purchase callback, which then starts the download.
			StoreInventory.GiveItem("short_film_item_id", 1);
			store.onItemPurchased(ExampleAssets.SHORT_FILM, "");
			Assert.Equal("Connecting, please wait.", level.IAPProgressText.text);
			List<string> shown = Download(store);
			Assert.Contains("Downloading: 50%", shown);
		}
		// Exactly one .mp4 must exist, and it must hold the served bytes unchanged.
		string path = Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.mp4"));
		Assert.Equal(film, File.ReadAllBytes(path));
		Assert.True(level.playShortFilmButton.gameObject.activeSelf);
		Assert.False(level.downloadShortFilmButton.gameObject.activeSelf);
		level.playVideo();
		Assert.Contains("OpenURL: " + path, Player.log);
		level.gotoShop();
		Assert.Contains("OpenURL: http://www.shop.example/store", Player.log);
	}

	[Fact]
	public void AFailedDownloadShowsTheErrorAndOffersTheDownloadAgain()
	{
		StoreController store = Store();
		using (HttpListener server = Serve(null))
		{
			StoreInventory.GiveItem("short_film_item_id", 1);
			store.onItemPurchased(ExampleAssets.SHORT_FILM, "");
			Download(store);
		}
		// A 404 from the server leaves its status as the progress text, shows the download button
		// again and writes no file.
		Assert.Equal("404 Not Found", level.IAPProgressText.text);
		Assert.True(level.downloadShortFilmButton.gameObject.activeSelf);
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.mp4"));
	}

	[Fact]
	public void TheStoreWindowClearsPrefsAndDownloadsAPurchasedFilm()
	{
		Player.Load("MainMenu");
		PlayerPrefs.SetInt("voice", 0);
		var label = new GameObject("testIAPText").AddComponent<Text>();
		var window = new GameObject("ExampleWindow").AddComponent<ExampleWindow>();
		Player.Frame();
		// The window deletes the voice key within its first frame.
		Assert.False(PlayerPrefs.HasKey("voice"));
		Assert.True(SoomlaStore.Initialized);
		window.buyShortFilm();
		Player.Run(1.5f);
		Assert.Contains("Store: buy short_film_item_id", Player.log);
		Assert.False(window.shortfilmIAPOwned);

		// isDebugBuild is set here, and the 404 is then looked for in Player.log rather than in
		// the label.
		Debug.isDebugBuild = true;
		using (HttpListener server = Serve(null))
		{
			StoreInventory.GiveItem("short_film_item_id", 1);
			window.onItemPurchased(ExampleAssets.SHORT_FILM, "");
			for (int i = 0; i < 600 && !Player.log.Contains("404 Not Found"); i++) { Player.Frame(); Thread.Sleep(5); }
		}
		Assert.Contains("404 Not Found", Player.log);
		Assert.Empty(Directory.GetFiles(Application.persistentDataPath, "*.mp4"));

		// A second purchase callback, against a server that now serves four bytes, completes the
		// download.
		byte[] film = { 1, 2, 3, 4 };
		using (HttpListener server = Serve(film))
		{
			window.onItemPurchased(ExampleAssets.SHORT_FILM, "");
			Assert.True(window.shortfilmIAPOwned);
			for (int i = 0; i < 600 && label.text != "download complete!"; i++) { Player.Frame(); Thread.Sleep(5); }
		}
		Assert.Equal("download complete!", label.text);
		Assert.Equal(film, File.ReadAllBytes(Assert.Single(Directory.GetFiles(Application.persistentDataPath, "*.mp4"))));
	}

	[Fact]
	public void NotificationsReachTheirOwnHandlersOnlyWhileEnabled()
	{
		Debug.isDebugBuild = true;
		var push = new GameObject("PushNotification").AddComponent<PushNotification>();
		Player.Frame();
		NotificationService service = NPBinding.NotificationService;
		// Starting the push component registers alert, badge and sound types and requests remote
		// notifications.
		Assert.Equal(NotificationType.Alert | NotificationType.Badge | NotificationType.Sound, service.registeredTypes);
		Assert.True(service.remoteRequested);

		service.Register("abc123", null);
		service.Register(null, "no network");
		var note = new CrossPlatformNotification { AlertBody = "hello" };
		service.Launch(note, false);
		service.Launch(note, true);
		service.Receive(note, false);
		service.Receive(note, true);
		Assert.Contains("Device Token : abc123", Player.log);
		Assert.Contains("Error in registering for remote notifications : no network", Player.log);
		// Each of the four launch and receive paths must be logged exactly once, so local and
		// remote events do not cross.
		foreach (string e in new[] { "DidLaunchWithLocal", "DidLaunchWithRemote", "DidReceiveLocal", "DidReceiveRemote" })
			Assert.Single(Player.log, "Received " + e + "NotificationEvent : " + note);

		// Once the component is disabled, registering or receiving adds no log lines.
		push.enabled = false;
		int logged = Player.log.Count;
		service.Register("abc123", null);
		service.Receive(note, true);
		Assert.Equal(logged, Player.log.Count);
	}

	[Fact]
	public void AParsePushGoesToTheAndroidHelperWithTheActivity()
	{
		new GameObject("ParsePushBehaviour").AddComponent<ParsePushBehaviour>();
		ParsePush.Receive("{\"alert\":\"hi\"}");
		// The push payload must produce exactly one Android call: the Parse helper's receive
		// method, given the current Unity activity and the raw JSON.
		object[] call = AndroidJavaObject.calls.Single();
		Assert.Equal("com.parse.ParsePushUnityHelper", call[0]);
		Assert.Equal("handleParsePushNotificationReceived", call[1]);
		var args = (object[])call[2];
		Assert.Equal("com.unity3d.player.UnityPlayer.currentActivity", ((AndroidJavaObject)args[0]).className);
		Assert.Equal("{\"alert\":\"hi\"}", args[1]);
	}
}
