/*
 * Scrolls two foreground sprites left without end. The two leapfrog each other, so one always
 * follows the other.
 */
using UnityEngine;

public class GageScroll : MonoBehaviour
{
	public UISprite spr_fg1;
	public UISprite spr_fg2;

	private Transform curr;
	private Transform next;
	private Vector3 pos;

	//-------------------------------------------------------------
	void Start()
	{
		this.curr = this.spr_fg1.transform;
		this.next = this.spr_fg2.transform;
	}

	//-------------------------------------------------------------
	void Update()
	{
		this.pos = this.curr.transform.localPosition;
		// Moves 0.2 local units per frame, so the scroll speed follows the frame rate.
		this.pos.x -= 0.2f;
		this.curr.transform.localPosition = this.pos;

		this.pos = this.next.transform.localPosition;
		this.pos.x -= 0.2f;
		this.next.transform.localPosition = this.pos;

		// Once the trailing sprite reaches x 3, the roles swap and the sprite that led is moved
		// back to x 340 to trail again.
		if ( this.next.transform.localPosition.x <= 3f ) {	
			Transform swap = this.curr;
			this.curr = this.next;
			this.next = swap;

			this.pos = this.next.transform.localPosition;
			this.pos.x = 340f;
			this.next.transform.localPosition = this.pos;
		}
	}

}
