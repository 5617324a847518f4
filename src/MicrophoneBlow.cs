/*
 * A coroutine that polls DataManager once per fixed step for scaled loudness and pitch, sets
 * blowDetected and stops when it hears a blow, and otherwise stops once startBlowCheck is false;
 * it always samples at least once.
 */
using UnityEngine;
using System.Collections;

public class MicrophoneBlow : MonoBehaviour
{
	public float loudness = 0f;
	public float sensitivity = 100f;
	public int samplerate = 11024;
	public float threshold = 1f;
	public float frequency = 0f;

	[HideInInspector] public bool startBlowCheck = false;
	[HideInInspector] public bool blowDetected;    
	
	public IEnumerator checkMicrophoneCR()
	{
		do 
		{
			// check volume of microphone
			loudness = DataManager.Instance.GetAveragedVolume() * sensitivity;
			frequency = DataManager.Instance.GetFundamentalFrequency ();

            // A blow is low-pitched and loud: with the default sensitivity, a volume of 0.3 gives
            // 0.3 × 100 = 30 and passes.
            if (frequency >= 0 && frequency <= 1000 && loudness >= 30)
			{
				blowDetected = true;
				break;
			}

			yield return new WaitForFixedUpdate();
		} while(startBlowCheck);
	}

}
