/*
 * Context-menu helper that logs each listed name beside its LC2Cript.Encrypt output, printing the
 * plain and encrypted forms side by side.
 */
using UnityEngine;

public class CheckPrefab : MonoBehaviour {

	public string path = string.Empty;

	[ContextMenu("Excute")]
	public void Excute()
	{
		// Each line reads "name:Base64". LC2Cript uses a fixed key and IV, so repeated runs print
		// identical values.
		Debug.Log("game:" + LC2Cript.Encrypt("game"));
		Debug.Log("friend_item:" + LC2Cript.Encrypt("friend_item"));
        Debug.Log("pub_slot:" + LC2Cript.Encrypt("pub_slot"));
        Debug.Log("equip_item:" + LC2Cript.Encrypt("equip_item"));
		Debug.Log("avatar_item:" + LC2Cript.Encrypt("avatar_item"));
        Debug.Log("box_item:" + LC2Cript.Encrypt("box_item"));
        Debug.Log("collect_item:" + LC2Cript.Encrypt("collect_item"));
        Debug.Log("speech_clear:" + LC2Cript.Encrypt("speech_clear"));
        Debug.Log("collect_friend:" + LC2Cript.Encrypt("collect_friend"));
		Debug.Log("collect_avatar:" + LC2Cript.Encrypt("collect_avatar"));
        Debug.Log("collect_avatar:" + LC2Cript.Encrypt("collect_avatar"));



        Debug.Log("Finish");
	}
}
