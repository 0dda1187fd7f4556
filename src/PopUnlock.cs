/*
 * Shows unlock notices one at a time from two queues in `GameData`. The friend-slot queue is
 * always drained before the dungeon queue. `Close` shows the next queued notice and hides the
 * popup only when both are empty. `OpenReward` reuses the same view for a stone or awstone reward.
 */
using UnityEngine;

public class PopUnlock : PopSubBase {
	public MainScene main;

	public UILabel lb_name;
	public UILabel lb_description;
    public GameObject iconDungeon;
    public GameObject iconFriend;
    public GameObject iconAwStone;
    public GameObject iconStone;
    
    public TweenAlpha tweenAlphaRoot;
    public TweenScale tweenScaleBackground;

    GameData gd = GameData.GetInstance();

    void OnEnable() {
        gd.isSinglePop = true;
    }

    void OnDisable() {
        gd.isSinglePop = false;
    }

    /// <summary>
    /// Restarts the fade and scale animations so that each notice plays its entrance again.
    /// </summary>
    public void ResetTweens() {
        tweenAlphaRoot.ResetToBeginning();
        tweenAlphaRoot.PlayForward();
        tweenScaleBackground.ResetToBeginning();
        tweenScaleBackground.PlayForward();
    }

    void DisableIcon() {
        iconDungeon.SetActive(false);
        iconFriend.SetActive(false);
        iconAwStone.SetActive(false);
        iconStone.SetActive(false);
    }

    /// <summary>
    /// The type match ignores case, and only awstone and stone set a name and an icon. Any other
    /// type shows no icon and keeps the previous name text.
    /// </summary>
    public void OpenReward(string type, int count) {
        DisableIcon();

        string str = type.ToLower();
                
        LangMgr.Instance.SetUILabelFont(lb_name);
        LangMgr.Instance.SetUILabelFont(lb_description);

        if(str == "awstone") {
            lb_name.text = gd.ChangeLanguage("@awstone");
            iconAwStone.SetActive(true);
        } else if(str == "stone") {
            lb_name.text = gd.ChangeLanguage("@stone");
            iconStone.SetActive(true);
        }

        lb_description.text = string.Format(gd.ChangeLanguage("@get1"), count);
        
        this.gameObject.SetActive(true);
    }

	public void OpenUnlock () {
		SetData ();		
		this.gameObject.SetActive(true);
	}

	/// <summary>
	/// Removes the entry it shows, so each notice appears once. With both queues empty, only the
	/// icons are hidden and the tweens replayed.
	/// </summary>
	private void SetData() {
        DisableIcon();
        ResetTweens();

        if (gd.unlockFriendSlotList.Count > 0) {
            gd.SetStringLanguage(lb_name, gd.unlockFriendSlotList[0]);
            gd.SetStringLanguage(lb_description, gd.GetTxt("TXT_PARTY_FRIEND_ADD"));

            gd.unlockFriendSlotList.RemoveAt(0);

            iconFriend.SetActive(true);
        } else if(gd.unlockDungeonSlotList.Count > 0) {
            gd.SetStringLanguage(lb_name, gd.unlockDungeonSlotList[0]);
            gd.SetStringLanguage(lb_description, gd.GetTxt("TXT_GET_REWARD_BEST"));

            gd.unlockDungeonSlotList.RemoveAt(0);

            iconDungeon.SetActive(true);
        }
	}

	public override void Close ()
	{
        if(gd.unlockFriendSlotList.Count > 0 || gd.unlockDungeonSlotList.Count > 0) {
            SetData();
        } else {
            this.gameObject.SetActive(false);
        }
	}
}
