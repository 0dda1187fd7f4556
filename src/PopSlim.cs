/*
 * Yes/No popup that sends resultFuncName to parent on Yes and then hides itself. No, or Escape
 * outside the tutorial, only hides it; unlike PopSimple, it does not notify parent on close.
 */
using UnityEngine;

//단일 팝업, 다른데서 쓰일수없다.
public class PopSlim : MonoBehaviour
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
		gameObject.SetActive( false );
	}
#endregion messege.YesNo
}
