/*
 * Shows a floating damage number (or a name sprite) and then returns its GameObject to the
 * GameManager pool. SetData must run before Show, because it stores the manager used for freeing
 * and the text colours that Show restores. Monster labels jump sideways, tween upward, then fade
 * out in OnTween2. Other labels get a physics push and are freed after half a second.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class HitedLabel : MonoBehaviour
{
	public tk2dSprite spr_name;
	public tk2dTextMesh txt_num;
	public Rigidbody2D rigBody;
	public GameType.E_UnitType unitType { get;set; }

	private GameManager gm;
	private Color org_cc;
	private Color org_cc2;

	public float dstY = 0.5f;

	public void Show(int dir)
	{
		// A reused label may have been faded to zero alpha, so the original colours are put back
		// first.
		if(txt_num != null)
		{
			txt_num.color = org_cc;
			txt_num.color2 = org_cc2;
		}
		else
			spr_name.color = Color.white;

		if(unitType == GameType.E_UnitType.MONSTER)
		{
			float dx = UnityEngine.Random.Range(-0.5f, 0.5f);
			float dy = UnityEngine.Random.Range(-0.2f, 0.2f);
			Vector3 dstPos = this.transform.position;
			dstPos.x += dx;
			this.transform.position = dstPos;
			// The x offset is applied at once and only y is tweened. With dstY 0.5 and dy 0.1, the
			// label rises 0.6 over 0.1 seconds.
			dstPos.y += dstY + dy;
			float delay = 0.1f;
			transform.DOMove(dstPos, delay).OnComplete(OnTween2);
			// Freezing keeps the physics body from moving the label while the tween drives it.
			if(rigBody != null)
				rigBody.constraints = RigidbodyConstraints2D.FreezeAll;
			return;
		}

		float tdelay = 0.5f;
		float rndVec = UnityEngine.Random.Range(5f, 50f);

		if(rigBody != null)
		{
			rigBody.constraints = RigidbodyConstraints2D.None;
			rigBody.AddForce(Vector3.up * 100);
			// dir sets the side of the push: 1 pushes left by 5 to 50, and -1 pushes right.
			rigBody.AddForce(Vector3.left * dir * rndVec);
		}

		Invoke("OnComplete", tdelay);
	}

	private void OnTween2()
	{
		float time = 0.3f;
		Vector3 pos = transform.position;
		pos.y += 0.1f;
		if(txt_num != null)
		{
			// Only this tween frees the label, so the object goes back to the pool once.
			DOTween.ToAlpha(() => txt_num.color, x=> txt_num.color = x, 0, time).SetDelay(0.2f).OnComplete(OnComplete);
			DOTween.ToAlpha(() => txt_num.color2, x=> txt_num.color2 = x, 0, time).SetDelay(0.2f);
		}
		else
		{
			DOTween.ToAlpha(() => spr_name.color, x=> spr_name.color = x, 0, time).SetDelay(0.2f).OnComplete(OnComplete);
		}
		transform.DOMove(pos, time);
	}

	public void SetData(GameManager gameManager, long num, Color cc, Color cc2)
	{
		gm = gameManager;
		if(txt_num != null)
		{
			org_cc = cc;
			org_cc2 = cc2;

			txt_num.text = "" + num;
			txt_num.color = cc;
			txt_num.color2 = cc2;
		}
	}

	private void OnComplete()
	{
		gm.pool.Free(this.gameObject);
	}
}
