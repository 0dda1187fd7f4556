/*
 * Simple yes/no dialog. Yes sends `resultFuncName` as a message to `parent`, where no receiver is
 * required, and then closes; No and Escape only close. Escape is ignored during the tutorial.
 */
using UnityEngine;

public class PopSub : MonoBehaviour {
	public GameObject parent;
	public string resultFuncName;

    GameData gd = GameData.GetInstance();

	void Update() {
		if ( Input.GetKeyDown ( KeyCode.Escape ) ) {
            if (gd.isTutor)
                return;

			if ( this.gameObject.activeSelf ) {
				Close ();
			}
		}
	}

	public void OnClickYes() {
		parent.SendMessage ( resultFuncName, SendMessageOptions.DontRequireReceiver );
		Close ();
	}

	public void OnClickNo() {
		Close ();
	}

	void Close() {
		this.gameObject.SetActive ( false );
	}
}
