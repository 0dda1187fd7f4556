/*
 * Activates preloaded child objects from the etc and monster parents and records them by name, so
 * FreeAll can deactivate every recorded one and empty the record.
 */
using UnityEngine;
using System.Collections.Generic;





public class PreloadCashe : MonoBehaviour 
{

	public Transform etc;
	public Transform monster;

	
	Dictionary<string, Transform> preloadList = new Dictionary<string, Transform>();


	public void LoadEtc()
	{
		for (int _i=0; _i<etc.childCount; _i++) 
		{
			Transform _child = etc.GetChild(_i);
			_child.gameObject.SetActive(true);
			// Add throws on a name already recorded, so a second LoadEtc needs FreeAll first.
			preloadList.Add(_child.name, _child);
		}


	}
	public void LoadMonster(string unitId)
	{

		// Repeat calls for a recorded id do nothing.
		if (preloadList.ContainsKey(unitId)) { return; }


		Transform _child = monster.FindChild(unitId);
		if (_child != null) 
		{
			_child.gameObject.SetActive(true);
			preloadList.Add(unitId, _child);
		}




	}



	public void FreeAll()
	{
		foreach (KeyValuePair<string, Transform> _keyValue in preloadList) 
		{
			Transform _child = _keyValue.Value;
			if (_child != null) {
				_child.gameObject.SetActive(false);
			}
		}
		
		preloadList.Clear();
	}
}
