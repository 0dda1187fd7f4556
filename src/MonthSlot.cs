/*
 * Fills a slot with localized count and remaining-day texts, a today-completed marker, and a lock
 * that shows once remainDay is zero or below.
 */
using UnityEngine;

public class MonthSlot : MonoBehaviour {

	public UILabel lb_count;
	public UILabel lb_remainDay;
	public GameObject obj_todayCompleted;
	public GameObject obj_lock;

	private PersistData pd = PersistData.GetInstance ();
	private GameData gd = GameData.GetInstance ();

	public void SetData(int count, int remainDay, bool isCompleted) {

		LangMgr.Instance.SetUILabelFont (lb_count);
		LangMgr.Instance.SetUILabelFont (lb_remainDay);

		// The "@month4" and "@month5" texts are used as formats that receive the number as {0}.
		lb_count.text = string.Format (gd.ChangeLanguage ("@month4", false), count);
		lb_remainDay.text = string.Format (gd.ChangeLanguage ("@month5", false), remainDay);

		obj_todayCompleted.SetActive (isCompleted);
		obj_lock.SetActive (remainDay <= 0);
	}
}
