/*
 * Treats each direct child as a pool keyed by its name: Load activates and returns that pool's
 * first child, and Free moves an object back under the pool of the same name and deactivates it.
 */
using UnityEngine;
using System.Collections.Generic;



public class ResourcePool : MonoBehaviour 
{

	public GameManager gm;

	Dictionary<string, Transform> poolList = new Dictionary<string, Transform>();


	public void InitPool()
	{
		for (int i=0; i<transform.childCount; i++) 
		{
			Transform _c = transform.GetChild(i);
			if (_c != null) {
				poolList.Add (_c.name, _c);
			}
		}
	}

	public GameObject Load(string name)
	{
		//null check.
		GameObject _g = null;

		// Null when the name is unknown or the pool has no children.
		if (poolList.ContainsKey (name)) 
		{
			Transform _t = poolList[name];
			if (_t != null && _t.transform.childCount>0)
			{
				Transform _c = _t.transform.GetChild(0);
				_c.gameObject.SetActive(true);
				_g = _c.gameObject;
			}
		}

		return _g;
	}

	public void Free(GameObject go)
	{
		// go.name must equal a pool key, or the indexer throws KeyNotFoundException.
		Transform _t = poolList[go.name];
		if (_t != null)
		{
			go.transform.parent = _t.transform;
			go.SetActive(false);
		}
	}
}
