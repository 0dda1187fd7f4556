/*
 * Fades every widget in widgetList from the alpha "from" to "to" over "time" seconds using
 * DOTween. With toCurrent set, each widget instead returns to the alpha it had at Awake. Each Play
 * also schedules the object to deactivate itself two seconds later.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class NGUI_FadeAlpha : MonoBehaviour
{
	public float from;
	public float to = 1;

	public float time = 1;
	public bool toCurrent;
	public UIWidget[] widgetList;
	
	public List<float> currentList = new List<float>();

	void Awake()
	{
		// currentList is filled in step with widgetList, so entry i holds the starting alpha of
		// widget i, which Play reads by the same index.
		if( toCurrent == true )
		{
			for( int i = 0; i < widgetList.Length; i++ )
				currentList.Add( widgetList[ i ].alpha );
		}
	}

	void OnEnable()
	{
		Play();
	}

	public void Play()
	{
		for( int i = 0; i < widgetList.Length; i++ )
		{
			UIWidget widget = widgetList[ i ];

			Color f = widget.color;
			f.a = from;
			widget.color = f;
			

			if( toCurrent == true )
			{
				DOTween.ToAlpha( () => widget.color, x => widget.color = x, currentList[ i ], time );
			}
			else
			{
				DOTween.ToAlpha( () => widget.color, x => widget.color = x, to, time );
			}
		}

		//보험임.
		if( IsInvoking( "OnComplete" ) ) CancelInvoke( "OnComplete" );
		// The delay is a fixed 2 seconds, independent of time. Cancelling first keeps a single
		// pending OnComplete when Play runs again before the previous one fired.
		Invoke( "OnComplete", 2.0f );
	}

	void OnComplete()
	{
		gameObject.SetActive( false );
	}
}
