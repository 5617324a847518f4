using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	private static SoundManager instance;
	public float lowPitchRange = .95f;
	public float highPitchRange = 1.05f;
	
	/// <summary>
	/// Finds the scene's manager or creates a bare one; a created one has no AudioSource.
	/// </summary>
	public static SoundManager Instance
	{
		get
		{	// IF WE CAN'T FIND ONE....
			if(instance == null)
			{	// FIND THE FIRST SOUND MANAGER IN THE SCENE
				instance = FindObjectOfType<SoundManager>();
				// IF WE STILL CAN'T FIND ONE...
				if (instance == null)
				{	// CREATE A GAME OBJECT AND SOUND MANAGER COMPONENT...
					instance = new GameObject("SoundManager").AddComponent<SoundManager>();
				}
			}
			return instance;
		}
	}
	
	public virtual void Awake()
	{	// MAKE THIS GAME OBJECT PERSISTENT...
		DontDestroyOnLoad(gameObject);
		// The first manager to wake is kept; any later one destroys its own GameObject.
		if(instance == null)
		{	// MAKE THIS AN INSTANCE...
			instance = this;   
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	public GameObject PlayRandomSfx(AudioClip[] clips, bool randomizePitch = false, float inputPitch = 1, float inputVolume = 1, bool inputLoop = false){
		
		// The int overload excludes the max, so the index is 0 to Length-1; an empty array still
		// throws at clips[0].
		int randomSFXClipIndex = Random.Range(0,clips.Length);
		AudioClip clip = clips[randomSFXClipIndex];
		
		GameObject sfx = new GameObject("Audio: " + clip.name);
		AudioSource source = sfx.AddComponent<AudioSource>();
		
		// The float overload includes both ends, so pitch is between 0.95 and 1.05 by default.
		if(randomizePitch){
			//random pitch variation..
			float pitch = Random.Range(lowPitchRange,highPitchRange);
			source.pitch = pitch;
		}else{
			//normal pitch (1)
			source.pitch = inputPitch;
		}
		
		source.volume = inputVolume;
		source.loop = inputLoop;
		source.clip = clip;

		source.Play();
		
		// Looping sounds are never destroyed here; the caller owns the returned object.
		if(inputLoop == false){
			Destroy(sfx, clip.length);
		}
		
		return sfx; //for creating a volume fade down
		
	}
	
	//overloaded version of the original function
	public GameObject PlayRandomSfx(AudioClip clip, bool randomizePitch = false, float inputPitch = 1, float inputVolume = 1, bool inputLoop = false){
		
		GameObject sfx = new GameObject("Audio: " + clip.name);
		AudioSource source = sfx.AddComponent<AudioSource>();
		
		if(randomizePitch){
			//random pitch variation..
			float pitch = Random.Range(lowPitchRange,highPitchRange);
			source.pitch = pitch;
		}else{
			//normal pitch (1)
			source.pitch = inputPitch;
		}
		
		source.volume = inputVolume;
		source.loop = inputLoop;
		source.clip = clip;
		
		source.Play();
		
		if(inputLoop == false){
			Destroy(sfx, clip.length);
		}
		
		return sfx; //for creating a volume fade down
		
	}
	
	//COMPLEX WAY OF PLAYING MUSIC/SFX
	//sending back the audio source gives you access to actions like pause and fade...
	//can [PlayNewAudio] with a streaming clip etc...
	
	public AudioSource PlayNewAudio(AudioClip clip, bool randomizePitch = false){
		GameObject audioGameObject = new GameObject("Audio: " + clip.name);
		AudioSource audioSource = audioGameObject.AddComponent<AudioSource>();
		
		audioSource.clip = clip; // define the clip
		
		if(randomizePitch){
			//random pitch variation..
			float pitch = Random.Range(lowPitchRange,highPitchRange);
			audioSource.pitch = pitch;
		}
		
		audioSource.Play(); // start the sound
		
		// Destruction is timed from now even if the caller pauses, so the returned source is gone
		// after clip.length seconds.
		Destroy (audioGameObject, clip.length); // destroy object after clip duration this will destroy the source automatically too
		return audioSource; // return the AudioSource reference
	}
	
	
	// Fades audio source volume level from 1 to 0 - then deletes
	public IEnumerator fadeOutSFX(GameObject inputGameObject, bool inputDeleteOnFade = false){
		AudioSource audioSource = inputGameObject.GetComponent<AudioSource>();
		
		// Reset to 1 first, so the fade always starts from full volume whatever it was.
		audioSource.volume = 1; 
		
		float time = 1.0f;
		while(time > 0)
		{
			// Volume falls linearly with elapsed time and reaches 0 after about one second.
			time -= Time.deltaTime;
			audioSource.volume = time;
			yield return 0;
		}
		
		// The last frame can leave time slightly below 0, so volume is pinned to exactly 0.
		audioSource.volume = 0; 
		
		if(inputDeleteOnFade){
			Destroy(audioSource.gameObject);	
		}else{
			yield return inputGameObject; //to get it out of co-routine
		}
		
	}	
	
	//for playing random ambient soundtrack AudioClip[] clips
	public AudioClip PlayOneShotSfx(AudioClip[] clips, float inputVolume = 1){
		
		int randomSFXClipIndex = Random.Range(0,clips.Length);
		AudioClip clip = clips[randomSFXClipIndex];
		// Reads the instance field directly, so a manager must already exist with its own
		// AudioSource; one created by Instance has none.
		AudioSource source = instance.GetComponent<AudioSource>();
		
		source.PlayOneShot(clip, inputVolume);
		
		return clip; //function expecting a clip return (naughty) but doing it for breakpointing..
		
	}
}
