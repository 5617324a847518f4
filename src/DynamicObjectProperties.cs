/*
 * Attaches an int-keyed string dictionary to a game object, starting empty.
 */
using UnityEngine;
using System.Collections.Generic;


public class DynamicObjectProperties : MonoBehaviour {

   public Dictionary<int, string> property = new Dictionary<int, string>();
}
