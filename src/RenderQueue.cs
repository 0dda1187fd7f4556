/*
 * Sets this Renderer's material render queue once at Start, if present.
 */
using UnityEngine;

public class RenderQueue : MonoBehaviour {
	public int queueNum = 3000;
	void Start () {
		if(GetComponent<Renderer>() != null) {
			GetComponent<Renderer>().material.renderQueue = queueNum;
		}
	}
}
