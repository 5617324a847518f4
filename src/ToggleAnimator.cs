using UnityEngine;
using UnityEngine.UI;

public class ToggleAnimator : MonoBehaviour
{
	private bool state = false;
	private Animator animator;

	// Use this for initialization
	void Start ()
	{

		// Starts in step with the stored voice-over setting. When it is off, the box is shifted
		// 1.6 world units left to show the off position.
		state = DataManager.Instance.getVoiceOver();

		animator = gameObject.GetComponent<Animator>();

		if(state == false)
		{
			RectTransform box = gameObject.GetComponent<RectTransform>();
			box.transform.position += new Vector3(-1.6f,0f,0f);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// toggle animation
	// ------------------------------------------------------------------------
	public void toggle()
	{
	
		// invert state variable
		state = !state;
	
		// Each call flips state, so it stays correct only if every voice-over change goes through
		// here once.
		if(state == true)
		{
			animator.Play("Pressed");	
		}
		else
		{
			animator.Play("Disabled");	
		}
	}
	
}
