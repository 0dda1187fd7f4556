/*
 * Moves two tiles left by speed every frame. Once the current tile's x drops below -objWidth, it
 * jumps two widths right, so the pair loops without end.
 */
using UnityEngine;

public class ParallaxObjects : MonoBehaviour {
	public Transform obj1;
	public Transform obj2;
	private Transform cur_obj;
	private Transform next_obj;
	public float speed = 0.02f;
	public float objWidth = 10f;
	// Use this for initialization
	void Start () {
		cur_obj = obj1;
		next_obj = obj2;
	}
	
	// Update is called once per frame
	void Update () {
		Move();
	}
	
	void Move() {
		if(cur_obj != null) {
			cur_obj.Translate(-speed,0,0);
			next_obj.Translate(-speed,0,0);
			float cur = 0 - cur_obj.position.x;
			if(cur > objWidth) {
				ResortCloud();
			}
		}
	}

	void ResortCloud()
	{
		Transform tmp = cur_obj;
		cur_obj = next_obj;
		next_obj = tmp;
		next_obj.Translate(2f*objWidth,0f,0f);
	}
}
