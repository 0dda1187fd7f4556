/*
 * Applies a sorting layer and order to this object's SkinnedMeshRenderer whenever it is enabled,
 * in edit mode too. SetOrder changes the order at runtime and fetches the renderer if none is
 * cached.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SkinnedMeshSortingOrder : MonoBehaviour {
	private SkinnedMeshRenderer _renderer;
	public string sortingLayerName;
	public int sortingOrder;
	
	private void Awake() {
		_renderer = 
			gameObject.GetComponent<SkinnedMeshRenderer>();
	}
	
	private void OnEnable() {
		_renderer.sortingLayerName = sortingLayerName;
		_renderer.sortingOrder = sortingOrder;
	}

	public void SetOrder(int n)
	{
		sortingOrder = n;
		if(_renderer == null)
			_renderer = gameObject.GetComponent<SkinnedMeshRenderer>();
		if(_renderer != null)
			_renderer.sortingOrder = sortingOrder;
	}
}
