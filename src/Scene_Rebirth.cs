/*
 * On enable it shows the rebirth count; time seconds later it turns on the fade, and one second
 * after that it asks UIManager for the rebirth result.
 */
using UnityEngine;

public class Scene_Rebirth : MonoBehaviour 
{
	public UIManager um;
	public GameObject fade;
	public UILabel txt_num;

	public float time = 7f;

	PersistData pd = PersistData.GetInstance();

	void OnEnable()
	{
		txt_num.text = pd.rebirthNum.ToString();
		Invoke("OnFinished", time);
	}

	void OnFinished()
	{
		fade.SetActive(true);

		Invoke("OnComplete", 1f);
	}

	void OnComplete()
	{
		um.SceneRebirthResult();
	}
}
