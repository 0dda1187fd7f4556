/*
 * Localises the UILabel on the same object by key, registering in LangMgr's pUILabelList while
 * enabled; Refresh sets the label's font and its text from GameData.ChangeLanguage.
 */
using UnityEngine;
using GameType;

public class PUILang : MonoBehaviour
{
	public string key;
	
	private UILabel lb;
	
	void Awake()
	{
		lb = GetComponent<UILabel>();
	}
	
	void OnEnable()
	{
		LangMgr.Instance.pUILabelList.Add(this);
		Refresh();
	}
	void OnDisable()
	{
		// Skips unregistering once LangMgr reports being destroyed.
		if (LangMgr.IsDestoryed() == false) {
			LangMgr.Instance.pUILabelList.Remove(this);
		}
	}
	
	
	public void Refresh()
	{
		if (lb == null) { Debug.LogWarning("no UILabel gameObject name: " + gameObject.name); return; }
		if (key == null) { Debug.LogWarning("no key"); return; }
		
		LangMgr.Instance.SetUILabelFont(lb);		
		lb.text = GameData.GetInstance().ChangeLanguage(key, true);
		
	}
	
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
