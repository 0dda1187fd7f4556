/*
 * Shows one challenge dungeon tier as locked, current or available, and makes it the current tier
 * when clicked. SetData must run first, because it stores the index and loads the TierDB row that
 * IsLock and OnClick read. Clicking only changes gd.dungeonTierIdx; the parent then redraws every
 * tier slot and the info panel.
 */
using UnityEngine;

public class DungeonTierSlot : MonoBehaviour
{
    public PopDungeon cParent;

    public GameObject obj_on;
    public GameObject obj_off;
    public GameObject obj_lock;

    public UILabel txt_unlock_level;

    private int curIdx;
    private TierDB db;

    private GameData gd = GameData.GetInstance();
    private PersistData pd = PersistData.GetInstance();

    public void SetData(int idx)
    {
        curIdx = idx;
        DisableSlot();
        // idx must be a valid index into challengeTierDBList.
        db = gd.challengeTierDBList[idx];
        if (IsLock())
        {
            // A locked tier shows the stage that unlocks it, followed by a localized floor suffix.
            txt_unlock_level.text = db.UnlockStage + gd.ChangeLanguage("@floor",false);
            obj_lock.SetActive(true);
        }
        else if (gd.dungeonTierIdx == idx)
        {
            UILabel txt = obj_on.transform.Find("txt_num").GetComponent<UILabel>();
            // Tier numbers are shown one-based: index 0 shows as "1".
            txt.text = (idx + 1).ToString();
            obj_on.SetActive(true);
        }
        else
        {
            UILabel txt = obj_off.transform.Find("txt_num").GetComponent<UILabel>();
            txt.text = (idx + 1).ToString();
            obj_off.SetActive(true);            
        }
    }

    void DisableSlot()
    {
        obj_on.SetActive(false);
        obj_off.SetActive(false);
        obj_lock.SetActive(false);
    }

    /// <summary>
    /// A tier is unlocked only when maxStage is strictly greater than UnlockStage. With UnlockStage
    /// 10, a maxStage of 10 still locks it and 11 unlocks it.
    /// </summary>
    bool IsLock()
    {
        if (pd.maxStage > db.UnlockStage)
        {
            return false;
        }

        return true;
    }

    public void OnClick()
    {       
        if (IsLock())
        {
            return;
        }

        // Clicking the tier that is already current does nothing, which avoids a needless redraw.
        if (gd.dungeonTierIdx == curIdx)
        {
            return;
        }
        gd.dungeonTierIdx = curIdx;
        cParent.SetTierSlot();
        cParent.SetInfo();
    }
}
