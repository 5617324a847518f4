// The start: does the Unity player's part. It builds the MainMenu scene's objects as the scene would
// hold them, loads it, runs it, presses the read-to-me button, then the back key, and prints what
// the game logs.
using Soomla.Store.Example;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
	static int Main()
	{
		Player.Scene("MainMenu", () =>
		{
			var stem = new GameObject("Stem");
			stem.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(0, 0, 0), new Vector3(0, 1, 1), new Vector3(0, 2, 2), new Vector3(0, 3, 3) } };
			var menu = new GameObject("MainMenuController").AddComponent<MainMenuController>();
			menu.stem = stem.AddComponent<Bend>();
			menu.microphone = new GameObject("Microphone").AddComponent<MicrophoneBlowBendObject>();
			var navigation = new GameObject("NavigationButtonController").AddComponent<NavigationButtonController>();
			var readToMe = new GameObject("ReadToMeButton").AddComponent<Button>();
			readToMe.onClick.AddListener(navigation.GotoReadToMe);
			new GameObject("StoreController").AddComponent<StoreController>();
			new GameObject("PushNotification").AddComponent<PushNotification>();
			new GameObject("ParsePushBehaviour").AddComponent<ParsePushBehaviour>();
		});
		Player.Load("MainMenu");
		Player.Run(3);
		GameObject.Find("ReadToMeButton").GetComponent<Button>().onClick.Invoke();
		Player.Run(3);
		Player.KeyUp(KeyCode.Escape);
		Player.Run(3);
		return 0;
	}
}
