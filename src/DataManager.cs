/*
 * Keeps one persistent component that runs the app's shared audio, input feedback, back-key
 * navigation and stored settings. Instance finds or creates it, and Awake keeps the first copy and
 * destroys the others before any audio is built. Awake starts a muted looping microphone capture
 * and the background music. When the app resumes after a pause, restartAudio rebuilds both. Update
 * turns short, still touches into a tap effect, and the Escape key moves back through the level
 * names pushed by addPrevLevel. GetAveragedVolume and GetFundamentalFrequency read the muted
 * microphone source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DataManager : MonoBehaviour 
{
	
	public AudioSource music;
	public AudioClip currentMusic;
	/// <summary>
	/// These are read once when the component is constructed, with defaults of 1, 1 and 0 for
	/// missing keys; the voice and xmasPopup setters update the field and PlayerPrefs together.
	/// </summary>
	int voiceOver = PlayerPrefs.GetInt("voice", 1);
	int xmasPopup = PlayerPrefs.GetInt("xmasPopup",1);
	int overallGameProgress = PlayerPrefs.GetInt("gameProgress", 0);
	/// <summary>
	/// This is set from the loaded level index in Awake and on each level load, and setGameProgress
	/// stores it.
	/// </summary>
	public int levelLog;
	private int previousLevel;
	
	
	public AudioSource microphone;
	RuntimePlatform platform = Application.platform;
	float startTouchTime;
	Vector2 startTouchPos;
	public bool isPaused = false;
	public bool appPaused = false;
	public GoogleAnalyticsV3 ga;
	
	public string exceptionMsg;
	
	public bool backButtonPressed = false;
	
	private static DataManager instance;
	/// <summary>
	/// The same rate is passed to both Microphone.Start calls and to the Hz conversion in
	/// GetFundamentalFrequency, so changing it rescales that result.
	/// </summary>
	private int samplerate = 11024;
	
	/// <summary>
	/// This list is used last in, first out: addPrevLevel pushes names and the Escape handler in
	/// Update pops them.
	/// </summary>
	private List<string> previousLevelProgressList = new List<string>();
  

	#region some class code
	/// <summary>
	/// The lookup tries the cached field first, then any DataManager already in the scene, and only
	/// then creates a new GameObject; AddComponent runs that copy's Awake at once.
	/// </summary>
	public static DataManager Instance
    {
        get    
		{
            if (instance == null) 
			{
                instance = FindObjectOfType<DataManager>();
                if (instance == null) 
				{
                    var instanceContainer = new GameObject("DataManager");
                    instance = instanceContainer.AddComponent<DataManager>();
                }
            }
            return instance;
        }
    }
	#endregion
	
	public virtual void Awake () 
	{
		// DontDestroyOnLoad runs before the duplicate check, and a duplicate returns right after
		// Destroy, so it never adds audio sources.
		DontDestroyOnLoad (this.gameObject);

        if (instance == null) 
		{
            instance = this;
        } else {
            Destroy(gameObject);
            return;
        }
		
		levelLog = Application.loadedLevel;
		
		microphone = instance.gameObject.AddComponent<AudioSource>();
		// This starts a looping 10-second capture from the default device; the source is muted so
		// the input can be analysed without being heard.
		microphone.clip = Microphone.Start(null, true, 10, samplerate);
		microphone.loop = true;
		microphone.mute = true;
		// The loop spins until the device reports a position past 0, so Play starts on recorded
		// samples.
		while(Microphone.IsRecording(null) && !(Microphone.GetPosition(null) > 0)){}
		microphone.Play();
		iPhoneSpeaker.ForceToSpeaker();
		
		music = instance.gameObject.AddComponent<AudioSource>();
		music.clip = Resources.Load("Music/DaisyChain Music Full") as AudioClip;
		currentMusic = music.clip;
		music.loop = true;
		music.Play();
		StartCoroutine(fadeInMusic());
		isPaused = false;
		ga = (Instantiate(Resources.Load("Prefabs/GAv3")) as GameObject).GetComponent<GoogleAnalyticsV3>();
		Application.targetFrameRate = 60;
	}
	
	void Start()
	{
		Application.RegisterLogCallback(HandleException);
		// Keeps the screen on.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	void HandleException (string condition, string stackTrace, LogType type)
	{
		if (type == LogType.Exception) 
		{
			exceptionMsg = stackTrace;
		}
	}
	
	/// <summary>
	/// Pausing sets both flags; resuming clears them and rebuilds the audio.
	/// </summary>
	void OnApplicationPause( bool pauseStatus )
	{
		appPaused = pauseStatus;
		isPaused = pauseStatus;
		
		if(!pauseStatus)
		{
			StartCoroutine(restartAudio());
		}
	}
	
	/// <summary>
	/// The steps are spread across frames and physics steps. All capture stops first, then the
	/// music is paused and played again, then the muted loop is restarted exactly as in Awake, and
	/// output is forced to the speaker last.
	/// </summary>
	IEnumerator restartAudio()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		Microphone.End(null); //Stop All Microphone Sources
		microphone.Stop();
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		
		music.Pause();
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		music.Play();
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		
		microphone.clip = Microphone.Start(null, true, 10, samplerate);
		microphone.loop = true;
		microphone.mute = true;
		while(Microphone.IsRecording(null) && !(Microphone.GetPosition(null) > 0)){}
		microphone.Play();
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForFixedUpdate();
		iPhoneSpeaker.ForceToSpeaker();
	}
	
	
	void Update () 
	{
		// A touch counts as a tap only if it ends within 0.25 seconds at the same rounded world
		// coordinates. For example, a start at (1.4, 2.2) and an end at (0.6, 1.8) both round to
		// (1, 2), so it counts.
		if(platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android)
		{
			if(Input.touchCount > 0)
			{
				var touch = Input.touches[0];
					
				if(touch.phase == TouchPhase.Began)
				{
					startTouchTime = Time.time;
					startTouchPos =  Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
				}
			
        		if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
				{
					
					var endTouchPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
					
					
					if(Time.time - startTouchTime <= 0.25f &&
					 Mathf.RoundToInt(startTouchPos.x) == Mathf.RoundToInt(endTouchPos.x) &&
					  Mathf.RoundToInt(startTouchPos.y) == Mathf.RoundToInt(endTouchPos.y))
					{
						checkTouch(Input.GetTouch(0).position);
					}
				}
			}
		}
		else if(platform == RuntimePlatform.OSXEditor && Input.GetMouseButtonDown(0))
		{
			checkTouch(Input.mousePosition);
		}
		
		if(Input.GetKeyUp (KeyCode.Escape))
		{

			// The back key is ignored during an AutoFade fade, and backButtonPressed is set only
			// when the key is acted on.
			if (!AutoFade.Instance.m_Fading)
			{
				// With names stored, the main menu quits and any other scene loads the last pushed
				// name and removes it; with an empty list, the app quits.
				if(previousLevelProgressList != null && previousLevelProgressList.Count > 0)
				{
					if (Application.loadedLevelName == "MainMenu") 
					{
						Application.Quit();
					} 
					else
					{
						//Go back to previous level
						NavigationButtonController.GotoLevelName(previousLevelProgressList[previousLevelProgressList.Count - 1]);
						previousLevelProgressList.RemoveAt(previousLevelProgressList.Count - 1);
					}
				}
				else
				{	
					Application.Quit();	
				}
				backButtonPressed = true;
			}
		}
		
	}
	
	/// <summary>
	/// The effect spawns at the ray origin, moved 0.1 along z. It is parented to the main camera
	/// with its world pose kept, survives level loads, and plays the touch sound once.
	/// </summary>
	void checkTouch(Vector2 pos)
	{
		var ray = Camera.main.ScreenPointToRay(pos);
			
		var touchVisual = Instantiate(Resources.Load("Prefabs/playerTapVisual"),new Vector3(ray.origin.x, ray.origin.y, ray.origin.z+0.1f), Quaternion.LookRotation(ray.direction)) as GameObject;
			
		touchVisual.name = "touchIndicator";
		touchVisual.transform.SetParent(Camera.main.transform, true);
		DontDestroyOnLoad(touchVisual);
		touchVisual.GetComponent<AudioSource>().PlayOneShot(Resources.Load("SFX/Menu/touch_screen") as AudioClip);
	}
	
	/// <summary>
	/// This returns the mean absolute value of the last 256 output samples of channel 0; samples
	/// alternating 0.2 and -0.2 give 0.2.
	/// </summary>
	public float GetAveragedVolume()
 	{ 
     	float[] data = new float[256];
     	float amp = 0;
     	microphone.GetOutputData(data,0);
     	foreach(float s in data)
     	{
         	amp += Mathf.Abs(s);
     	}
     	return amp / 256;
 	}
 
 	/// <summary>
 	/// This picks the loudest of the 8192 spectrum bins, skipping bin 0. If no bin is above 0, i
 	/// stays 0 and the result is 0.
 	/// </summary>
 	public float GetFundamentalFrequency()
 	{
     	float fundamentalFrequency = 0.0f;
     	float[] data = new float[8192];
     	microphone.GetSpectrumData(data,0,FFTWindow.BlackmanHarris);
     	float s = 0.0f;
     	int i = 0;
     	for (int j = 1; j < 8192; j++)
     	{
         	if ( s < data[j] )
         	{
             	s = data[j];
             	i = j;
         	}
     	}
    		// The bins span half the sample rate. Evaluated in ints, so bin 300 gives
    		// 300*11024/2/8192 = 201, with the fraction dropped.
    		fundamentalFrequency = i*samplerate/2/8192;
     	return fundamentalFrequency;
 	}
	
	/// <summary>
	/// Volume rises by deltaTime each frame until t reaches 0.5 and is then held at 0.5; at 60 fps
	/// that takes about 30 frames.
	/// </summary>
	public IEnumerator fadeInMusic()
	{
		music.Play();
		music.volume = 0;
		float t = 0.0f;
		while(t < 0.5f)
		{
			t += Time.deltaTime;
			music.volume = t;
			yield return 0;
		}
		music.volume = 0.5f;
	}
	
	/// <summary>
	/// Volume falls from about 0.5 to 0 over roughly half a second, and the clip is then paused so
	/// that ForceMusicPlay or fadeInMusic can resume it.
	/// </summary>
	public IEnumerator fadeOutMusic()
	{
		music.volume = 1;
		float t = 0.5f;
		while(t > 0.0f)
		{
			t -= Time.deltaTime;
			music.volume = t;
			yield return 0;
		}
		music.volume = 0.0f;
		music.Pause();
	}
	 
	/// <summary>
	/// The music fades to 0 over about one second, switches to the new clip and starts it, then
	/// rises to full volume 1.0 over about another second.
	/// </summary>
	IEnumerator crossFadeMusic(AudioClip newMusic)
	{
		music.volume = 1;
		float t = 1.0f;
		while(t > 0.0f)
		{
			t -= Time.deltaTime;
			music.volume = t;
			yield return 0;
		}
		
		music.volume = 0;
		music.clip = newMusic;
		music.Play();
		t = 0.0f;
		
		while(t < 1.0f)
		{
			t += Time.deltaTime;
			music.volume = t;
			yield return 0;
		}
		music.volume = 1.0f;
	}
	 
	public void ForceMusicPause()
	{
		music.Pause();
		
	}

	public void ForceMusicPlay()
	{
		music.Play();
		
	}
	
	/// <summary>
	/// Any nonzero stored value counts as on.
	/// </summary>
	public bool getVoiceOver()
	{
		bool value;
		if(voiceOver == 0)
		{
			value = false;
		}
		else
		{
			value = true;
		}
		
		return value;
	}
	
	public void setVoiceOver(bool value)
	{
 		if(value)
		{
			voiceOver = 1;
		}
		else
		{
			voiceOver = 0;
		}
		
		PlayerPrefs.SetInt("voice", voiceOver);
	}
	
	public bool getXmasMessageVisible()
	{
		bool value;
		if(xmasPopup == 0)
		{
			value = false;
		}
		else
		{
			value = true;
		}
		
		return value;
	}
	
	public void setXmasMessageVisible(bool value)
	{
 		if(value)
		{
			xmasPopup = 1;
		}
		else
		{
			xmasPopup = 0;
		}
		
		PlayerPrefs.SetInt("xmasPopup", xmasPopup);
	}
	
	public void getGameProgress()
	{
		int gameProgress = PlayerPrefs.GetInt("gameProgress");
	}
	
	/// <summary>
	/// Stored progress never goes down. With 5 stored, a levelLog of 3 returns unchanged and a
	/// levelLog of 7 stores 7; a missing key reads as 0.
	/// </summary>
	public void setGameProgress()
	{
		int gameProgress = PlayerPrefs.GetInt("gameProgress");
 		if(levelLog < gameProgress)
		{
			return;
		}
		else
		{
			PlayerPrefs.SetInt("gameProgress", levelLog);
		}
	}
	
	public void resetGameProgress()
	{
		PlayerPrefs.SetInt("gameProgress", 0);
	}

	public void addPrevLevel(string inputLevelName)
	{
		previousLevelProgressList.Add(inputLevelName);
	}
	
	/// <summary>
	/// The guard keeps a duplicate that is waiting to be destroyed from changing state. The
	/// singleton clears the pause and back-button flags and records the new level index.
	/// </summary>
	public void OnLevelWasLoaded(int level)
	{
		if(instance != this)
		{
			return;
		}
		isPaused = false;
		levelLog = level;
		backButtonPressed = false;
	}
}
