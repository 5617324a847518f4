/*
 * Runs a drop-down menu in which a board, its two masks, a scroller, the first button and the
 * navigation buttons slide down from above and ease into place, then later ease back up and are
 * hidden. toggle() is the usual entry point. Opening calls open() to show the elements and hide
 * the external masks, then dropFromTop() lifts the group by distance and sets dropping, so Update
 * moves it down each frame. Closing goes through raiseToTop(), which sets raising so Update eases
 * the group up, then hides it all and shows the external masks again. toggle() switches toggles[0]
 * off, and Update switches it back on when a movement ends.
 */
using UnityEngine;

public class SceneMenu : MonoBehaviour {		

	/// <summary>
	/// True while the menu is open: open() sets it, and only a finished raise in Update clears it.
	/// </summary>
	[HideInInspector]
	public bool state = false;		
	
	[HideInInspector]
	public bool dropping;
	
	[HideInInspector]
	public bool raising;
	
	public Sprite[] sprites;
	
	public UnityEngine.UI.Button[] buttons;
	
	public UnityEngine.UI.Toggle[] toggles;
	
	public UnityEngine.UI.Button[] navButtons;
	
	public UnityEngine.UI.Button[] sceneButtons;
	
	public Sprite[] buttonSprites;
	
	public UnityEngine.UI.Image board;
	
	public UnityEngine.UI.Image fader;
	
	public UnityEngine.UI.Image leftMask;
	
	public UnityEngine.UI.Image rightMask;
	
	public UnityEngine.UI.ScrollRect scroller;
	
	public GameObject[] externalMasks;
	
	/// <summary>
	/// The height in world units that the group is lifted before a drop; a raise ends near distance
	/// + 3.
	/// </summary>
	float distance = 6;
	
	int velocityFactor;
	
	public UnityEngine.UI.Extensions.HorizontalScrollSnap scrollManager;
	
	[HideInInspector]
	public bool scrollMenuOpen = false;
			
	void Start () {
		gameObject.AddComponent<AudioSource>();
		// Everything starts hidden, and open() shows it again before a drop.
		for (int i = 0; i < buttons.Length; i++)
			buttons[i].gameObject.SetActive(false);
		for (int i = 0; i < navButtons.Length; i++)
			navButtons[i].gameObject.SetActive(false);
		for (int i = 0; i < sceneButtons.Length; i++)
			sceneButtons[i].gameObject.SetActive(false);
		board.gameObject.SetActive(false);
		leftMask.gameObject.SetActive(false);
		rightMask.gameObject.SetActive(false);		
		scroller.gameObject.SetActive(false);
	}
	
	void Update () {
		if (dropping) {
			
			if (scrollManager != null)
				scrollManager.stopParticles();
			
			// Each frame the group moves down by the board's height divided by distance and then
			// by 2.5, so the step shrinks near zero: at y = 6 the step is 0.4, and at y = 1 it is
			// about 0.067.
			Vector3 dropOffset = new Vector3(0f, -(board.transform.position.y / distance) / 2.5f, 0f);	
			
			scroller.gameObject.SetActive(true);
				
			// Only the first entry of buttons moves; the other buttons keep their positions.
			buttons[0].transform.position = buttons[0].transform.position + dropOffset;
			for (int i = 0; i < navButtons.Length; i++) 
				navButtons[i].transform.position = navButtons[i].transform.position + dropOffset;
				
			board.transform.position = board.transform.position + dropOffset;
			leftMask.transform.position = leftMask.transform.position + dropOffset;
			rightMask.transform.position = rightMask.transform.position + dropOffset;		
			scroller.transform.position = scroller.transform.position + dropOffset;
			// The shrinking step never lands exactly on zero, so the drop ends once the board is
			// at or below 0.1.
			if (board.transform.position.y <= 0.1f) {
				dropping = false;	
				
				if (scrollManager != null)
				scrollManager.startParticles();
				
				if (toggles.Length > 0)
					toggles[0].enabled = true;
			}
		}
		if (raising) {
			
			if (scrollManager != null)
				scrollManager.stopParticles();
			
			// Each rising step is half of the fraction still left to reach distance + 3: from y =
			// 0 the step is 0.5, and at y = 6 it is about 0.17, so the motion slows near the top.
			Vector3 dropOffset = new Vector3(0f, ((distance + 3) - board.transform.position.y) / (distance + 3) / 2, 0f);	
				
			buttons[0].transform.position = buttons[0].transform.position + dropOffset;			
			for (int i = 0; i < navButtons.Length; i++) 
				navButtons[i].transform.position = navButtons[i].transform.position + dropOffset;
				
			board.transform.position = board.transform.position + dropOffset;
			leftMask.transform.position = leftMask.transform.position + dropOffset;
			rightMask.transform.position = rightMask.transform.position + dropOffset;		
			scroller.transform.position = scroller.transform.position + dropOffset;
			// distance + 3 is only approached and never reached, so the raise ends 0.75 short of
			// it, at y >= 8.25 with the default distance.
			if (board.transform.position.y >= distance + 3 - 0.75f) {
				if (toggles.Length > 0) {
					toggles[0].gameObject.SetActive(true);		
					toggles[0].enabled = true;
				}
				raising = false;	
				// A close only finishes here: state is cleared and everything open() showed is
				// hidden again.
				state = false;			
				for (int i = 0; i < buttons.Length; i++)
					buttons[i].gameObject.SetActive(false);
				for (int i = 0; i < navButtons.Length; i++)
					navButtons[i].gameObject.SetActive(false);
				for (int i = 0; i < sceneButtons.Length; i++)
					sceneButtons[i].gameObject.SetActive(false);
				for (int i = 0; i < externalMasks.Length; i++)
					externalMasks[i].gameObject.SetActive(true);
				board.gameObject.SetActive(false);
				leftMask.gameObject.SetActive(false);
				rightMask.gameObject.SetActive(false);		
				scroller.gameObject.SetActive(false);
			}
		}
	}
	
	public void open() {
		state = true;
		for (int i = 0; i < buttons.Length; i++){
			buttons[i].gameObject.SetActive(true);
		}
		for (int i = 0; i < navButtons.Length; i++){
			navButtons[i].gameObject.SetActive(true);
		}			
		for (int i = 0; i < sceneButtons.Length; i++){
			sceneButtons[i].gameObject.SetActive(true);
		}			
		for (int i = 0; i < externalMasks.Length; i++)
			externalMasks[i].gameObject.SetActive(false);
		board.gameObject.SetActive(true);
		leftMask.gameObject.SetActive(true);
		rightMask.gameObject.SetActive(true);
	}
	
	public void close() {
		// Does nothing when the menu is already closed.
		if (state)			
			raiseToTop();
	}
	
	public void toggle() {
		// open() sets state to true again, so this flip only picks which branch runs.
		state = !state;
		if (state) {
			open();
			// The toggle stays disabled until Update finishes the movement, so it cannot start
			// another movement halfway through.
			if (toggles.Length > 0)
				toggles[0].enabled = false;			
			dropFromTop();
		}
		else {
			if (toggles.Length > 0)
					toggles[0].enabled = false;			
			raiseToTop();
		}
	}
	
	public void hackToScene(int offset) {
		// Goes to a page through the navigation controller and plays the page-transition clip
		// loaded from Resources.
		NavigationButtonController.GotoPageStatic(offset);
		SoundManager.Instance.PlayRandomSfx(Resources.Load("SFX/Menu/page_transition") as AudioClip, false, 1f, 1f, false);
	}
	
	public void gotoCredits() {
		NavigationButtonController.GotoCredits();
	}

	public void dropFromTop() {
		scrollMenuOpen = true;
		// The group jumps up by distance at once, and Update then eases it back down toward zero.
		Vector3 dropOffset = new Vector3(0f, distance, 0f);	
		
		buttons[0].transform.position = buttons[0].transform.position + dropOffset;		
		for (int i = 0; i < navButtons.Length; i++) 
			navButtons[i].transform.position = navButtons[i].transform.position + dropOffset;
			
		board.transform.position = board.transform.position + dropOffset;
		leftMask.transform.position = leftMask.transform.position + dropOffset;
		rightMask.transform.position = rightMask.transform.position + dropOffset;		
		scroller.transform.position = scroller.transform.position + dropOffset;
		dropping = true;
		
		for (int i = 0; i < externalMasks.Length; i++)
			externalMasks[i].gameObject.SetActive(false);
	}
	
	public void raiseToTop() {
		scrollMenuOpen = false;
		// A raise requested during a drop is ignored, and only scrollMenuOpen changes.
		if (!dropping)
			raising = true;
	}
}
