using UnityEngine;
using UnityEngine.UI;

public class ButtonEffect : MonoBehaviour {
	private float timer;
	private bool state;
	private bool done;
	public Image image;
	public float time = 0.1f;
	public Vector3 offset;
	public Sprite[] sprites;
	
	
	//Start
	void Start () {
		
	}

	//Update
	void Update () {
		//effect starts when state is true.
		if(state == true)
		{
			// Advances a fixed 0.01 per frame, not real time, so time 0.1 lasts about ten frames
			// on any frame rate.
			timer += 0.01f;
			//effect ends after a set amount of time
			if(timer >= time)
			{
				//reset state to inactive
				state = false;
				//reverts button to default sprite
				image.sprite = sprites[0];
				//moves button back to default position
				gameObject.transform.position = gameObject.transform.position - offset;
				// Stays true after the effect ends until setDone(false) is called.
				done = true;//to kill clone
			}
		}

	}

	//Activates the effect
	public void press()
	{
		state = true;
		timer = 0;
		//shows the pressed sprite
		image.sprite = sprites[1];
		//moves button by the offset
		gameObject.transform.position = gameObject.transform.position + offset;
	}

	//Serves as a reset.
	public void reset()
	{
		state = false;
		//reverts button to default sprite
		image.sprite = sprites[0];
		//moves button back to default position
		gameObject.transform.position = gameObject.transform.position - offset;
	}

	//Getters
	public bool getState ()
	{
		return state;
	}

	public bool getDone ()
	{
		return done;
	}

	//Setters
	public void setDone (bool value)
	{
		done = value;
	}

}
