/*
 * Drives this renderer's material "_Cutoff" value from an on-screen slider, starting at 1.
 */
using UnityEngine;

public class LoonyTunesFade : MonoBehaviour {
	
	public Page6Controller levelController;
	
	private float fadeLevel = 1.0f;
	
	void Awake () {
		this.gameObject.renderer.material.SetFloat("_Cutoff", fadeLevel);
	}
	
	void Update () {
		this.gameObject.renderer.material.SetFloat("_Cutoff",fadeLevel);
	}
	
	void OnGUI () {
		// The slider's left end is 1 and its right end is 0, so dragging right lowers the cutoff.
		fadeLevel = GUI.HorizontalSlider (new Rect (0, 0, 300, 30), fadeLevel, 1, 0);
	}
	
}
