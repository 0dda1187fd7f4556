/*
 * Base for sub popups: Escape closes the active popup unless the tutorial is running. Close
 * deactivates the object, and subclasses can override it to add their own cleanup.
 */
using UnityEngine;

public class PopSubBase : MonoBehaviour
{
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
	
	public virtual void Close()
	{
		gameObject.SetActive(false);
	}
}
