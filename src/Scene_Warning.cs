/*
 * Hides this object 1.5 seconds after each enable.
 */
using UnityEngine;
using DG.Tweening;


public class Scene_Warning : MonoBehaviour 
{
	float time = 1.5f;
	
	void OnEnable() 
	{
		Invoke("OnComplete", time);
	}

	void OnComplete() 
	{
		this.gameObject.SetActive(false);
	}
}
