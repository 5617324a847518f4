using UnityEngine;

public class NoteFinder : MonoBehaviour
{
	public GameObject audioInputObject;
	MicrophoneInput micIn;
	public float threshold = 1f;
	
	// Use this for initialization
	void Start ()
	{
		// Fails on the first frame in Update if audioInputObject has no MicrophoneInput component.
		micIn = audioInputObject.GetComponent<MicrophoneInput>();
	}
	// Update is called once per frame
	void Update ()
	{
		int tempFrequency =  (int)micIn.frequency;
		float tempLoudness = micIn.loudness;
		
		
		// Pitch has to be between 50 and 400 and loudness at least 30.
		if(tempFrequency >= 50 && tempFrequency <= 400 && tempLoudness >= 30)
		{
			
		}
	}
}
