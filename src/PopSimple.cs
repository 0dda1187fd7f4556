/*
 * Yes/No popup that sends resultFuncName to parent on Yes. Every close, whether from Yes, No or
 * Escape outside the tutorial, also sends "Close" to parent before this object deactivates. Both
 * messages are sent with DontRequireReceiver, so a parent without the method is not an error.
 */
using UnityEngine;

public class PopSimple : MonoBehaviour
{
    public GameObject parent;
    public string resultFuncName;

    GameData gd = GameData.GetInstance();

    void Update()
    {
        //키패드
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gd.isTutor)
                return;

            if (gameObject.activeSelf)
            {
                Close();
            }
        }
    }

	#region messege.YesNo
	public void OnClickYes()
	{
        parent.SendMessage( resultFuncName, SendMessageOptions.DontRequireReceiver );

        Close();
	}

	public void OnClickNo()
	{
        Close();
	}

	void Close()
  {
    parent.SendMessage("Close", SendMessageOptions.DontRequireReceiver);
		gameObject.SetActive( false );
	}
#endregion messege.YesNo
}
