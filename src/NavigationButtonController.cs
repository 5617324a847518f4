/*
 * Moves the player between scenes. Each method starts a black fade load through AutoFade, and most
 * also play the page_transition clip through SoundManager. The same routes come in instance and
 * static forms, so callers with or without a component reference can use them.
 */
using UnityEngine;

public class NavigationButtonController : MonoBehaviour
{
	void Awake()
	{

	}

	public void GotoMainMenu()
	{
		AutoFade.LoadLevel("MainMenu",0.5f,0.5f,Color.black);
		SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
	}
	public static void GotoMainMenuStatic()
	{
		AutoFade.LoadLevel("MainMenu",0.5f,0.5f,Color.black);
		SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
	
	}
	/// <summary>
	/// Loads the named scene at once through Application.LoadLevel, with no fade and no sound.
	/// </summary>
	public void hackToScene(string name)
	{
		Application.LoadLevel(name);
		
	}
	/// <summary>
	/// Uses 1-second timings where the other routes pass 0.5.
	/// </summary>
	public void GotoLevel1()
	{
		AutoFade.LoadLevel("Page1",1,1,Color.black);
        SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
	}
	
	public static void GotoCredits()
	{
		AutoFade.LoadLevel("Credits",0.5f,0.5f,Color.black);
		SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
	}

	public void GotoReadToMe()
	{
		AutoFade.LoadLevel("ReadToMe",0.5f,0.5f,Color.black);
		SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
	}
	public static void GotoReadToMeStatic()
	{
		AutoFade.LoadLevel("ReadToMe",0.5f,0.5f,Color.black);
		SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
	}
	public void GotoCreditsNbc()
	{
		AutoFade.LoadLevel("Credits",0.5f,0.5f,Color.black);
		SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
	}
	/// <summary>
	/// Unlike the other routes, this plays no transition sound.
	/// </summary>
	public static void gotoStore()
	{
		AutoFade.LoadLevel("Store",0.5f,0.5f,Color.black);
	}

	public void GotoPage(int inputLevel)
	{
        // The sound's object is kept alive with DontDestroyOnLoad so the clip carries on across
        // the scene change. Here the sound starts before the load rather than after it.
        GameObject temp = SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
        DontDestroyOnLoad(temp);
        AutoFade.LoadLevel("Page"+inputLevel,0.5f,0.5f,Color.black);
	}
	public static void GotoPageStatic(int inputLevel)
	{
		// The scene name is built by appending the number, so 3 loads "Page3".
		AutoFade.LoadLevel("Page"+inputLevel,0.5f,0.5f,Color.black);
        SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
	}
	public static void GotoLevelName(string inputLevel)
	{
		AutoFade.LoadLevel(inputLevel,0.5f,0.5f,Color.black);
		SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
	}
	public static void GotoLevelInt(int inputLevel)
	{
		// Loads by build index rather than by scene name.
		AutoFade.LoadLevel(inputLevel,0.5f,0.5f,Color.black);
		SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1.0f, 1.0f);
	}

}
