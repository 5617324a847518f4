/*
 * This counts Update calls in windows of just over one second and draws the last count plus one as
 * a label at a quarter of the screen width and half its height; the component survives scene
 * loads.
 */
using UnityEngine;

public class FPSDisplayScript : MonoBehaviour 
{
	private float timeA;
	public int fps;
	public int lastFPS;
	
	public GUIStyle textStyle;
	
	void Start () 
	{
		timeA = Time.time;
		
		DontDestroyOnLoad(this);
		
		textStyle.normal.textColor = Color.white;
	}
	
	void Update () 
	{
		if(Time.time - timeA <= 1)
		{
			fps++;
		}
		else
		{
			lastFPS = fps + 1;
			timeA = Time.time;
			fps = 0;
		}
	}
	
	void OnGUI()
    {
		GUI.Label(new Rect(Screen.width * 0.25f, Screen.height * 0.5f, 30, 30), "" + lastFPS, textStyle);
	}
}
