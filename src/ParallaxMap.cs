/*
 * Scrolls a layered side-view background against the GameManager's camera, which every layer
 * reads. The sky copies the camera's x. Ground and middle layers each use two tiles that swap
 * roles and jump two widths when the camera passes one. Clouds drift left at a fixed speed and
 * leapfrog the same way. ResetMap returns the camera and all tiles to their starting x.
 */
using UnityEngine;

public class ParallaxMap : MonoBehaviour
{

	public Transform sky;

	public Transform ground_1;
	public Transform ground_2;
	/// <summary>
	/// In each two-tile layer, cur_* is the tile the camera has reached and next_* the one to its
	/// right. A resort swaps them and moves one tile by two widths.
	/// </summary>
	private Transform cur_ground=null;
	private Transform next_ground=null;
	private Vector3 skyPos = Vector3.zero;
	public float ground_width=8f;

	public Transform cloud_1;
	public Transform cloud_2;
	private Transform cur_cloud=null;
	private Transform next_cloud=null;
	public float cloud_width=8f;
	public float cloud_speed=0.01f;

	public Transform middle_1;
	public Transform middle_2;
	private Transform cur_middle=null;
	private Transform next_middle=null;
	/// <summary>
	/// Whole multiples of middle_width added to the middle tiles' x, so the layer stays continuous
	/// across swaps.
	/// </summary>
	private float ax_middle=0;
	public float middle_width=8f;
	public float middle_speed=0.7f;

	private Transform t_cam=null;
	private GameManager gm;
	void Awake()
	{
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		t_cam = gm.tkCamera.transform;
	}
	void Start()
	{
		cur_ground = ground_1;
		next_ground = ground_2;

		cur_cloud = cloud_1;
		next_cloud = cloud_2;

		cur_middle = middle_1;
		next_middle = middle_2;
		if(cloud_1 != null) {
			cloud_1.gameObject.SetActive(true);
		}
		if(cloud_2 != null) {
			cloud_2.gameObject.SetActive(true);
		}
	}
	void Update()
	{
		MoveSky();
		MoveGround();
		MoveCloud();
		MoveMidle();
	}

	void MoveSky()
	{
		if(sky != null) {
			skyPos = sky.position;
			skyPos.x = t_cam.position.x;
			sky.position = skyPos;
		}
	}

	/// <summary>
	/// Example with width 8 and tiles at 0 and 8: a camera at 8.5 is 8.5 past cur, so ground_1
	/// becomes next and moves to 16. A camera at -0.5 is 8.5 left of next, so ground_2 moves to -8
	/// and becomes cur.
	/// </summary>
	void MoveGround()
	{
		if(cur_ground != null && next_ground != null) {
			float cur = t_cam.position.x - cur_ground.position.x;
			float next = t_cam.position.x - next_ground.position.x;
			if(cur > ground_width) {
				ResortMap(1);
			} else if(next < -ground_width) {
				ResortMap(-1);
			}
		}
	}

	void ResortMap(int dir)
	{
		if(dir > 0) {
			Transform tmp = cur_ground;
			cur_ground = next_ground;
			next_ground = tmp;
			next_ground.Translate(2f*ground_width,0f,0f);
		} else {
			Transform tmp = cur_ground;
			cur_ground = next_ground;
			next_ground = tmp;
			cur_ground.Translate(-2f*ground_width,0f,0f);
		}
	}

	void MoveCloud()
	{
		if(cur_cloud != null) {
			cur_cloud.Translate(-cloud_speed,0,0);
			next_cloud.Translate(-cloud_speed,0,0);
			float cur = t_cam.position.x - cur_cloud.position.x;
			// Clouds only drift left, so they are resorted in one direction only.
			if(cur > cloud_width) {
				ResortCloud();
			}
		}
	}

	void ResortCloud()
	{
		Transform tmp = cur_cloud;
		cur_cloud = next_cloud;
		next_cloud = tmp;
		next_cloud.Translate(2f*cloud_width,0f,0f);
	}

	void MoveMidle()
	{
		if(cur_middle != null && next_middle != null) {
			Vector3 mp1 = cur_middle.position;
			// Placing tiles at a fraction of the camera's x makes this layer move middle_speed
			// times as far as the camera.
			mp1.x = ax_middle + t_cam.position.x*middle_speed;
			cur_middle.position = mp1;

			Vector3 mp2 = next_middle.position;
			mp2.x = ax_middle + middle_width + t_cam.position.x*middle_speed;
			next_middle.position = mp2;

			float cur = t_cam.position.x - cur_middle.position.x;
			float next = t_cam.position.x - next_middle.position.x;
			if(cur > middle_width) {
				// With width 8, speed 0.7 and the camera at 27, cur sits at 18.9, so ax becomes 8
				// and the new cur sits at 26.9, where the old next was.
				ax_middle += middle_width;
				ResortMiddle(1);
			} else if(next < -middle_width) {
				ax_middle -= middle_width;
				ResortMiddle(-1);
			}
		}
	}

	void ResortMiddle(int dir)
	{
		if(dir > 0) {
			Transform tmp_middle = cur_middle;
			cur_middle = next_middle;
			next_middle = tmp_middle;
			next_middle.Translate(2f*middle_width,0f,0f);
		} else {
			Transform tmp_middle = cur_middle;
			cur_middle = next_middle;
			next_middle = tmp_middle;
			cur_middle.Translate(-2f*middle_width,0f,0f);
		}
	}

	public void ResetMap()
	{
		// Restores the start layout: camera x 0, each first tile at local x and y 0, each second
		// tile one width to its right, and cur/next reset.
		Vector3 camp = t_cam.position;
		camp.x = 0;
		t_cam.position = camp;

		Vector3 mp;
		if(sky != null) {
			mp = sky.transform.localPosition;
			mp.x = 0;
			mp.y = 0;
			sky.transform.localPosition = mp;
		}

		if(ground_1 != null) {
			mp = ground_1.transform.localPosition;
			mp.x = 0;
			mp.y = 0;
			ground_1.transform.localPosition = mp;
		}
		if(ground_2 != null) {
			mp = ground_2.transform.localPosition;
			mp.x = ground_width;
			mp.y = 0;
			ground_2.transform.localPosition = mp;
		}
		cur_ground = ground_1;
		next_ground = ground_2;

		if(middle_1 != null) {
			ax_middle = 0;
			mp = middle_1.transform.localPosition;
			mp.x = 0;
			mp.y = 0;
			middle_1.transform.localPosition = mp;
		}
		if(middle_2 != null) {
			mp = middle_2.transform.localPosition;
			mp.x = middle_width;
			mp.y = 0;
			middle_2.transform.localPosition = mp;
		}
		cur_middle = middle_1;
		next_middle = middle_2;

		if(cloud_1 != null) {
			mp = cloud_1.transform.localPosition;
			mp.x = 0;
			mp.y = 0;
			cloud_1.transform.localPosition = mp;
		}
		if(cloud_2 != null) {
			mp = cloud_2.transform.localPosition;
			mp.x = cloud_width;
			mp.y = 0;
			cloud_2.transform.localPosition = mp;
		}
		cur_cloud = cloud_1;
		next_cloud = cloud_2;
	}
}
