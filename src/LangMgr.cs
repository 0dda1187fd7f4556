/*
 * Keeps the current UI language in a lazily created singleton and applies the matching font to
 * labels. Init loads the Korean and Chinese fonts, so it must run before SetUILabelFont. A stored
 * "PLang" preference takes priority over the language passed to Init. SetLang saves a choice only
 * when the battery is not low.
 */
using UnityEngine;
using System.Collections.Generic;

public class LangMgr : MonoBehaviour {

	#region const
	public enum E_Lan
	{
		KOR,
		CHI
	}
	#endregion

	#region property
	public static LangMgr Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (LangMgr)FindObjectOfType(typeof(LangMgr));
				
				// Tell unity not to destroy this object when loading a new scene!
				if (_instance == null)
				{
					GameObject g = new GameObject();
					g.name = "LangMgr";
					_instance = g.AddComponent(typeof(LangMgr)) as LangMgr;
					DontDestroyOnLoad(g);
				}
			}
			
			return _instance;
		}
	}
	#endregion
	
	#region property
	/// <summary>
	/// Stays CHI until Init reads a stored value or SetLang runs.
	/// </summary>
	public E_Lan _eLan = E_Lan.CHI;
	public List<PUILang> pUILabelList = new List<PUILang>();
	#endregion
	
	#region original vars
	private bool isInit = false;
	private static LangMgr _instance; 
	#endregion
	
	public Font font_kor;
	public Font font_chi;

	public void Init(E_Lan lan)
	{
		if(isInit)
		{
			Debug.Log("LangMgr is alreay initialized");
			return;
		}
		
		isInit = true;

		font_kor = Resources.Load<Font>("Fonts/BMHANNA");
		font_chi = Resources.Load<Font>("Fonts/Jane-W5");

		if(PlayerPrefs.HasKey("PLang"))
		{
			// The stored int is the enum ordinal: 0 for KOR, 1 for CHI.
			_eLan = (LangMgr.E_Lan)PlayerPrefs.GetInt("PLang");
		}
		else
		{
			// Only the first run saves the passed language. Later runs take the stored value
			// instead.
			SetLang(lan);
		}
	}
	
	void OnDestory()
	{
		_instance = null;
	}
	
	static public bool IsDestoryed()
	{
		return (_instance == null)? true : false;
	}
	
	public void SetUILabelFont(UILabel lb)
	{
		// Any value other than CHI, KOR included, gets the Korean font.
		switch(_eLan)
		{
		case E_Lan.CHI:
			lb.ambigiousFont = font_chi;
			break;
		default:
			lb.ambigiousFont = font_kor;
			break;
		}
	}
	
	public void SetLang(E_Lan eLan)
	{
		_eLan = eLan;

		// When PersistData.IsLackBattery is true, the language changes for this session only and
		// is not written to PlayerPrefs.
		if(!PersistData.IsLackBattery())
		{
			PlayerPrefs.SetInt("PLang", (int)_eLan);
			PlayerPrefs.Save();
		}
	}

	void OnGUI()
	{
	}
}
