/*
 * Keeps a horizontal ScrollRect of items from being dragged far past either end and eases it back
 * after release. It also blocks clicks on the items while the list moves. Start lays the items out
 * in a row. Update watches the world x of the third item and of the third-from-last: past ±4.5 it
 * enters a smoothing mode with inertia off and applies hard limits, and once no finger touches the
 * screen it pulls the container back until that item is within ±3. incrementRange and
 * decrementRange fling the list by setting its velocity.
 */
using UnityEngine;

public class ScrollManager : MonoBehaviour {
	
	public UnityEngine.UI.ScrollRect scroller;
	
	public RectTransform container;
	
	/// <summary>
	/// Update reads item 2 and item Length - 3 every frame, so at least three items are needed, and
	/// each needs a Button component.
	/// </summary>
	public RectTransform[] content = new RectTransform[21];
	
	public UnityEngine.UI.Button[] buttons = new UnityEngine.UI.Button[21];

	bool smoothing = false;
	
	bool smoothLeft = false;
	
	bool moving = false;
	
	bool released = false;
	
	float distance;
	
	void Start () {
		scroller.movementType = UnityEngine.UI.ScrollRect.MovementType.Unrestricted;
		// Item i is shifted 200 local units right of where it starts; item 3, for example, moves
		// by +600.
		for (int i = 0; i < content.Length; i++)
			content[i].localPosition = content[i].localPosition + new Vector3(200 * i, 0f, 0f);
	}
	
	void Update () {
		// Smoothing is only entered while it is off; once it is on, the final else branch runs on
		// every frame.
		if (content[2].transform.position.x > 4.5f && !smoothing) {
			smoothing = true;
			smoothLeft = true;
			scroller.inertia = false;
		}
		else if (content[content.Length - 3].transform.position.x < -4.5f && !smoothing) {
			
			smoothing = true;
			smoothLeft = false;
			scroller.inertia = false;
		}
		else if (!smoothing)
			scroller.inertia = true;
		else {
			// These are the hard limits while smoothing: the container snaps to x = 7 or x = -54
			// when the first or last item goes beyond ±4.5.
			if (content[0].transform.position.x > 4.5)
				container.position = new Vector2(7f, container.position.y);
			if (content[content.Length - 1].transform.position.x < -4.5)
				container.position = new Vector2(-54f, container.position.y);
			if (Input.touchCount == 0) {					
				if (smoothLeft) {
					if (content[2].transform.position.x > 3) {						
						if (!released) {
							released = true;
							// The first frame after release records the overshoot, and later
							// frames move by half of its remaining fraction: an overshoot of 2
							// gives steps of 0.5, then 0.375, and so on until the item is back at
							// 3.
							distance = content[2].transform.position.x - 3;
						}
						else {
							container.transform.position = container.transform.position + new Vector3(-((content[2].transform.position.x - 3) / distance) / 2, 0f, 0f);
						}
					}
					else {
						smoothing = false;
						released = false;
					}
				}
				else {
					if (content[content.Length - 3].transform.position.x < -3) {
						if (!released) {
							released = true;
							distance = content[content.Length - 3].transform.position.x + 3;
						}
						else {
							container.transform.position = container.transform.position + new Vector3((content[content.Length - 3].transform.position.x + 3) / distance / 2, 0f, 0f);
						}
					}
					else {
						smoothing = false;
						released = false;
					}
				}
			}
		}
		// Item buttons are disabled while the scroll has any velocity and enabled again once it
		// stops.
		if (scroller.velocity != new Vector2(0f, 0f) && !moving) {
			moving = true;
			for (int i = 0; i < content.Length; i++)
				content[i].GetComponent<UnityEngine.UI.Button>().enabled = false;
		}
		else if (scroller.velocity == new Vector2(0f, 0f) && moving) {
			moving = false;
			for (int i = 0; i < content.Length; i++)
				content[i].GetComponent<UnityEngine.UI.Button>().enabled = true;			
		}
	}
	
	public void incrementRange() {
		scroller.inertia = true;
		// A negative x velocity moves the content left, and inertia then slows it down.
		scroller.velocity = new Vector2(-850f, 0f);
	}
	
	public void decrementRange() {
		scroller.inertia = true;
		scroller.velocity = new Vector2(850f, 0f);
	}
}
