using UnityEngine;
using UnityEngine.UI;

public class ImageTransition : MonoBehaviour {

	public Image image;
	public float duration;
	Vector3 startPosition;
	float xOffset;

	bool state;
	bool fading;
	float timer;
	Sprite target;
	bool swipeLeft;

	// Use this for initialization
	void Start () {
		startPosition = image.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		if(state == true)
		{
			// Fixed step per frame, so duration counts frames (0.01 each), not seconds; duration
			// must be above zero.
			timer += 0.01f;

			//handles fading
			image.color = new Color(1.0f,1.0f,1.0f, fading?0.0f + (timer/duration):1.0f - (timer/duration));

			//handles swipe effect.
			image.gameObject.transform.position += new Vector3(swipeLeft?-0.1f:0.1f, 0,0);

			//one cycle done
			if(timer >= duration)
			{
				//if done with working on the background's alpha
				if(fading == false)
				{
					fading = true;
					image.sprite = target;

					// Mirrors the image across its start: slid to x-1 from start 0, it is placed
					// at x+1 and slides back to 0 while fading in.
					xOffset = startPosition.x - image.transform.position.x;
					image.transform.position = new Vector3(startPosition.x + xOffset, startPosition.y, startPosition.z);
				}
				else
				{
					state = false;
				}
				timer = 0;
			}
		}
	}

	public void fade(Sprite spr, bool swipeDirection)
	{
		target = spr;
		swipeLeft = swipeDirection;
		fading = false;
		state = true;
		timer = 0;
	}

	public bool getState()
	{
		return state;
	}
}
