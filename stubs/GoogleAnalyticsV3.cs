// Stand-in for the Google Analytics v3 plug-in: records and prints each screen and event. It keeps
// itself across scene loads.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public List<string> hits = new List<string>();

	void Awake() { DontDestroyOnLoad(gameObject); }

	public void LogScreen(string title) { Hit("Screen: " + title); }

	public void LogEvent(string category, string action, string label, long value) { Hit("Event: " + category + " / " + action + " / " + label + " / " + value); }

	void Hit(string hit)
	{
		hits.Add(hit);
		Player.Log(hit);
	}
}
