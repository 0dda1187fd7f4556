/*
 * Flings one randomly picked meat sprite, at a random size, along a short three-point arc, then
 * frees itself to the GameManager pool. Clear hides every sprite before freeing, so each reuse
 * shows only the one that Show activates.
 */
using UnityEngine;
using DG.Tweening;

public class MeatPiece : MonoBehaviour
{
	public tk2dSprite[] sprites;

	private GameManager gm;
	public float flyingTime = 0.3f;
	public float randY = 0.5f;
	public float randX = 0.7f;

	void Start()
	{
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

	public void Show()
	{
		int type = Random.Range(0, sprites.Length);
		sprites[type].gameObject.SetActive(true);

		float rndScale = Random.Range(0.3f, 0.7f);
		Vector3 scale = Vector3.one;
		scale.x = rndScale;
		scale.y = rndScale;
		transform.localScale = scale;

		float rndPosX = Random.Range(-randX, randX);
		float rndPosY = Random.Range(randY/2f, randY);
		Vector3[] path = new Vector3[3];
		Vector3 pos = transform.position;
		path[0] = transform.position;
		// With randX 0.7 and rndPosX 0.4, the arc peaks at x+0.4, 0.25 to 0.5 higher, and lands at
		// x+0.6 on the starting height.
		path[1].x = pos.x + rndPosX;
		path[1].y = pos.y + rndPosY;
		path[1].z = pos.z;
		path[2].x = pos.x + rndPosX*1.5f;
		path[2].y = pos.y;
		path[2].z = pos.z;

		float rndDelay = Random.Range(0f, 0.3f);
		// The flight lasts between 0.3 and 0.6 seconds at the default flyingTime.
		transform.DOPath(path, flyingTime + rndDelay, PathType.Linear, PathMode.Full3D, 10).OnComplete(OnComplete);
	}

	void OnComplete()
	{
		Clear();
	}

	public void Clear()
	{
		for(int i = 0; i < sprites.Length; ++i)
			sprites[i].gameObject.SetActive(false);
		gm.pool.Free(this.gameObject);
	}
}
