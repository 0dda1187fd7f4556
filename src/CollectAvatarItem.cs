/*
 * Shows an avatar icon named by the given id, or the unknown marker when the id is null.
 */
using UnityEngine;

public class CollectAvatarItem : MonoBehaviour 
{
	public UISprite spr_icon;
	public GameObject obj_unknown;

	public void SetData(string uid)
	{
		if(uid == null)
		{
			obj_unknown.SetActive(true);
			spr_icon.gameObject.SetActive(false);
			return;
		}

		obj_unknown.SetActive(false);
		spr_icon.gameObject.SetActive(true);
		spr_icon.spriteName = uid;
	}
}
