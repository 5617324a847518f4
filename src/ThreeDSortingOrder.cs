using UnityEngine;
	
/// <summary>
/// Sets this renderer's sorting order once at start so it sorts among sprites.
/// </summary>
public class ThreeDSortingOrder : MonoBehaviour {
	public int order;
	// Use this for initialization
	void Start () {
		renderer.sortingOrder = order;
	}
}
