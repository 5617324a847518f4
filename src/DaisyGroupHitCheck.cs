/*
 * Plain data holder that pairs a name with a count; Page5Controller uses it to track how many
 * untouched daisies each group has left.
 */
using UnityEngine;

public class DaisyGroupHitCheck {
	
	public string Name { get; set; }
	
	public int Size { get; set; }
}
