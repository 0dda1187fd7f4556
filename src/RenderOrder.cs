/*
 * Sets this object's Renderer sortingOrder once at Start, if present.
 */
using UnityEngine;

public class RenderOrder : MonoBehaviour {
	public int order = 1;
	void Start () {
		if(GetComponent<Renderer>() != null) {
			GetComponent<Renderer>().sortingOrder = order;
		}
	}
}
