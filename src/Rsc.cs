/*
 * Static cache of prefabs keyed by object name: the loaders fill it from Resources, and Instance
 * clones a cached prefab and names the clone with its key.
 */
using UnityEngine;
using System.Collections.Generic;


public class Rsc
{
	//----------------------------------------------------
	
	public static void LoadAll(string path)
	{
		UnityEngine.Object[] gos = Resources.LoadAll(path);		
		// Each loaded object is cast to GameObject, so a non-GameObject asset in the folder
		// throws; a later object with the same name replaces an earlier one.
		foreach(GameObject go in gos){
			_cacheBase[go.name] = go;	
		}				
	}
	
	public static void Load(string path)
	{
		GameObject go = Resources.Load(path) as GameObject;		
		// Unlike LoadAll, this keeps the first cached prefab with a given name; a path that loads
		// nothing leaves go null, and go.name throws.
		if(!_cacheBase.ContainsKey(go.name)){
			_cacheBase[go.name] = go;
		}
	}
	
	public static void Remove (params string[] arg) 
	{
		
		for(int i=0; i< arg.Length; i++){	
			string key = arg[i];		
			_cacheBase.Remove(key);		
		}	
	}
	
	public static void RemoveAll() 
	{	
		_cacheBase.Clear();	
	}
	
	public static GameObject Instance(string key)
	{		
		// Unknown keys give null rather than an exception.
		if(!_cacheBase.ContainsKey(key)){				
			return null;		
		}		
		GameObject target = GameObject.Instantiate(_cacheBase[key]) as GameObject;		
		// Replaces the "(Clone)" suffix Unity adds, so the clone's name equals its key.
		target.name = key;		
		return target;	
	}
	
	
	static public void LoadDefault(){
		
		
		UnityEngine.Object[] gosDrop = Resources.LoadAll("Prefabs/Drop");		
		foreach(GameObject go in gosDrop){
			_cacheBase[go.name] = go;	
		}	

		UnityEngine.Object[] gosEtc = Resources.LoadAll("Prefabs/Etc");		
		foreach(GameObject go in gosEtc){
			_cacheBase[go.name] = go;	
		}	

		UnityEngine.Object[] hitbuf = Resources.LoadAll("Prefabs/HitBuf");		
		foreach(GameObject go in hitbuf){
			_cacheBase[go.name] = go;	
		}	
		
	}
	
	//----------------------------------------------------
	
	static Dictionary<string, GameObject> _cacheBase = new Dictionary<string, GameObject>();
	
	
}
