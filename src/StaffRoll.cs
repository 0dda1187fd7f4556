/*
 * Scrolls the staff roll contents upward every frame, starting from local y -1090, and faster
 * while the fast button is held. It deactivates itself once the contents pass local y 1080, or on
 * Escape or close. Enabling sets gd.isSinglePop; disabling clears it and returns the popup manager
 * to MAIN.
 */
using UnityEngine;

public class StaffRoll : MonoBehaviour
{
	public MainScene main;
	public Transform contents;

	float clickSpeed;
	void OnEnable()
	{
        gd.isSinglePop = true;
        Vector3 pos = contents.transform.localPosition;
		pos.y = -1090;
		contents.transform.localPosition = pos;
	}

    GameData gd = GameData.GetInstance();
	bool bLoad;

	void OnDisable()
	{
        gd.isSinglePop = false;

        main.cPopMan.popState = GameType.E_PopupState.MAIN;
	}

	void Update()
	{
		//키패드
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (gd.isTutor)
                return;

            if (gameObject.activeSelf)
            {
                gameObject.SetActive( false );
            }
        }

		// The step is applied once per frame, so the scroll rate depends on frame rate; holding
		// the fast button adds 0.01 to the base 0.0005.
		contents.Translate(0, speed + clickSpeed, 0 );
		if( !bLoad )
		{
			if( contents.transform.localPosition.y > 1080 )
			{
				bLoad = true;
				gameObject.SetActive( false );
			}
		}
	}

	public float speed = 0.0005f;
	public void OnPressedFast()
	{
		clickSpeed = 0.01f;
	}
	public void OnReleasedFast()
	{
		clickSpeed = 0;
	}

	public void OnClickClose()
	{
		gameObject.SetActive( false );
	}
}
