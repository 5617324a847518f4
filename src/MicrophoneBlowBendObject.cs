/*
 * Each call takes one microphone sample from DataManager while startBlowCheck is set, and sets
 * blowDetected on a loud, low-pitched sound.
 */
using UnityEngine;

public class MicrophoneBlowBendObject : MonoBehaviour
{

	public float loudness = 0f;
	public float sensitivity = 100f;
	public float frequency = 0f;
	
	[HideInInspector] public bool startBlowCheck = false;
	[HideInInspector] public bool blowDetected;    

	public void checkMicrophone()
	{
		if(startBlowCheck)
		{
			// check volume of microphone
			loudness = DataManager.Instance.GetAveragedVolume() * sensitivity;
			frequency = DataManager.Instance.GetFundamentalFrequency ();
			
			// The loudness bar here is 25, so a volume of 0.25 × 100 passes; nothing in this class
			// clears blowDetected.
			if (frequency >= 0 && frequency <= 1000 && loudness >= 25)
			{
				blowDetected = true;
			}
		}
	}
}
