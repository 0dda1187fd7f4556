// Stand-in for Tasharen NGUI's UIGrid, UIScrollView, UIInput and EventDelegate (not NGUI's code): layout calls change nothing that matters, the input holds its text and Submit runs its onSubmit list.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;

	public EventDelegate(Callback call) { callback = call; }

	public void Execute()
	{
		if (callback != null) callback();
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
	}
}

public class UIGrid : MonoBehaviour
{
	public void Reposition() { }
}

public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public void ResetPosition() { }

	public void MoveRelative(Vector3 relative) { transform.localPosition += relative; }
}

public class UIInput : MonoBehaviour
{
	string inputValue = "";

	public List<EventDelegate> onSubmit = new List<EventDelegate>();

	public string value { get { return inputValue; } set { inputValue = value ?? ""; } }

	public void Submit() { EventDelegate.Execute(onSubmit); }
}
