/*
 * 2.5 seconds after enable, it notifies the UI manager and hides itself.
 */
using UnityEngine;
using DG.Tweening;
using SmoothMoves;

public class StartFade : MonoBehaviour 
{
	public BoneAnimation bone_animation;
	public GameManager gm;

	void OnEnable()
	{
		Invoke("OnComplete", 2.5f);
	}

	void OnComplete()
	{
		gm.um.StartFadeFinish();
		this.gameObject.SetActive(false);
	}
}
