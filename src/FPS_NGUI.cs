/*
 * Shows frames per second on an NGUI label: Update counts frames, and a coroutine writes the count
 * once a second and then resets it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FPS_NGUI : MonoBehaviour {

	#region common
	public int targetFrameRate = 60;

	void Awake()
	{
		// Read once in Awake, so changing targetFrameRate later in the inspector has no effect.
		Application.targetFrameRate = targetFrameRate;
	}
	#endregion

    #region vars
    public UILabel label;
	public Transform[] objectParent;

	int frameCount = 0;
	#endregion

	#region unity api
	void Start() 
	{
		StartCoroutine( FrameCountChecker() );
	}

	IEnumerator FrameCountChecker()
	{
		while(true)
		{
			// WaitForSeconds uses scaled time. With Time.timeScale at 0.5, each reading covers two
			// real seconds of frames.
			yield return new WaitForSeconds(1.0f);
			label.text = "FPS:" + frameCount;
			frameCount = 0;
		}
	}

	int CalcObjectCount()
	{
		int count = 0;
		for(int i=0; i<objectParent.Length; ++i)
		{
			count += objectParent[i].childCount;
		}


		return count;
	}

	// Update is called once per frame
	void Update () {
		++frameCount;
	}
	#endregion
}
