/*
 * Runs the pub screen, where listed friends can be employed or the whole list replaced. Make binds
 * each child of contents to the pd.pubFriends entry with the same index. Employing takes two
 * steps: OnClickEmploy records the slot and its cost and opens cPopEmploy if the balance suffices,
 * then OkEmployFriend charges through UseCost, adds the friend, clears the slot and redraws.
 * Replacing works the same way: OnClickChange checks stone, then OkChange pays changeCost and
 * regenerates the list.
 */
using UnityEngine;


//선술집
public class PopPub : PopBase
{
	public PopFriendEmploy cPopEmploy;
	public GameObject popChange;
	
	public Transform contents;
	
	public UILabel txt_time;
	public UILabel txt_cost;
	public UILabel txt_change_cost;
	
	public GameObject btn_stone;
	
	public GameObject prefab_employEff;

	private PubItem curItem;
	private int curIdx;
	private int changeCost;
	
	private string costType;
	private int employCost;
	
	
	private GameData gd = GameData.GetInstance();
	private PersistData pd = PersistData.GetInstance();
	


	private void OnEnable()
	{
		// changeCost is reread from globalDBList on every enable, before Make writes it into both
		// cost labels.
		changeCost = (int)gd.globalDBList[25];
		
		Make();
		
		// A tutorial step is picked only when CheckDialogSystem returns false, chosen by which
		// completion keys pd.speechClearList already holds.
		if (!main.CheckDialogSystem("선술집"))
		{
			if (!pd.speechClearList.ContainsKey("tutor_pub_buy_ok"))
				main.tutorSystem.CheckEvent("tutor_pub_sel", false);
			else if (!pd.speechClearList.ContainsKey("tutor_pub_refresh_ok"))
				main.tutorSystem.CheckEvent("tutor_pub_refresh", false);
		}

	}
	
	private void OnDisable()
	{
		cPopEmploy.gameObject.SetActive(false);
		popChange.SetActive(false);
		
		//친구 보충
		main.tutorSystem.CheckEvent("tutor_friend_btn", true);
	}


	public override void Make()
	{
		txt_cost.text = changeCost.ToString();
		
		if (txt_change_cost != null)
			txt_change_cost.text = changeCost.ToString();
		
		for(int i=0; i<contents.childCount; ++i)
		{
			// Assumes pd.pubFriends has at least as many entries as contents has children; an
			// employed slot holds null here.
			FriendData data = pd.pubFriends[i];

			PubItem item = contents.GetChild(i).GetComponent<PubItem>();
			item.SetData(data);
		}
	}
	
	



	public void OnClickEmploy(GameObject go)
	{
		main.tutorSystem.ClickEvent();
		main.tutorSystem.CheckEvent("tutor_pub_buy_ok", true);
		
		// Slot objects are named Slot_N, so Slot_3 gives curIdx 3; int.Parse throws on any other
		// name.
		string slotIdx = go.name.Replace("Slot_", string.Empty);
		int idx = int.Parse(slotIdx);
		
		curIdx = idx;
		
		curItem = go.GetComponent<PubItem>();
		
		
		PubDB pubdb = gd.pubDBList[curItem.unitData.PubId];

		// CostType and Cost are indexed by the friend's Rank, and any cost type other than awstone
		// or stone is paid in soul.
		costType = pubdb.CostType[curItem.unitData.Rank].ToLower();
		employCost = pubdb.Cost[curItem.unitData.Rank];
		
		if (costType == "awstone")
		{
			if (pd.awStone < employCost)
			{
				main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_AWSTONE"), 1.0f);
				
				return;
			}
		}
		else if (costType == "stone")
		{
			if (pd.stone < employCost)
			{
				main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_STONE"), 1.0f);
				
				return;
			}
		}
		else if (pd.soul < employCost)
		{
			main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_SOUL"), 1.0f);
			
			return;
		}
		
		
		// This check only gates opening the confirmation; UseCost checks the balance again when
		// the player confirms.
		cPopEmploy.SetData(curItem.unitData);
		cPopEmploy.gameObject.SetActive(true);
	}
	
	
	//초상화 이펙트
	private void EmployEffect()
	{
		if (prefab_employEff == null)
			return;
		
		GameObject go = (GameObject)Instantiate(prefab_employEff);
		
		// The effect is parented to the employed slot at local position (0, -110, 0). Each child
		// animator hides itself when its clip ends, and the whole effect is destroyed after 2
		// seconds either way.
		go.transform.parent = curItem.transform;
		go.transform.localScale = Vector3.one;
		
		Vector3 pos = go.transform.localPosition;
		pos.x = 0.0f;
		pos.y = -110.0f;
		pos.z = 0.0f;
		
		go.transform.localPosition = pos;
		
		for(int i=0; i<go.transform.childCount; ++i)
		{
			tk2dSpriteAnimator anm = go.transform.GetChild(i).GetComponent<tk2dSpriteAnimator>();
			
			if (anm != null)
			{
				anm.AnimationCompleted = EffectAnimationCompleted;
				
				anm.Play();
			}
		}
		
		Destroy(go, 2.0f);
	}
	
	private void EffectAnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
	{
		anm.gameObject.SetActive(false);
	}
	
	
	
	public void OkEmployFriend()
	{
		main.tutorSystem.ClickEvent();
		main.tutorSystem.CheckEvent("tutor_pub_refresh", true);
		
		if (!UseCost())
			return;
		
		
		//영입하고 데이터 삭제		
		FriendData data = pd.pubFriends[curIdx];
		
		pd.AddFriendItem(data);
		pd.SaveFriendItem();
		
		//도감 활성화
		if (pd.SetCollectedFriend(data.UnitId))
			main.collectNoti.SetActive(true);


		FriendDB fdb = gd.GetUnitFriendDB(data.UnitId);
		
		main.cLineMsg.SetMsg(gd.ChangeLanguage(fdb.Name) + gd.GetTxt("TXT_EMPLOYED_FRIEND"), 2.0f);
		
		// Because the slot is cleared before Make, the redraw passes null to that slot's item.
		pd.pubFriends[curIdx] = null;
		
		pd.SavePubFriend();
		
		Make();
		
		//초상화 이펙트
		EmployEffect();
		
		main.SetTopData();
	}
	
	
	private bool UseCost()
	{
		if (costType == "awstone")
		{
			if (pd.awStone < employCost)
			{
				main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_AWSTONE"), 1.0f);
				
				return false;
			}
			
			pd.AddAwStone(-employCost);
		}
		else if (costType == "stone")
		{
			if (pd.stone < employCost)
			{
				main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_STONE"), 1.0f);
				
				return false;
			}
			
			pd.AddStone(-employCost);
		}
		else
		{
			if (pd.soul < employCost)
			{
				main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_SOUL"), 1.0f);
				
				return false;
			}
			
			pd.AddSoul(-employCost);
		}
		
		return true;
	}
	
	
	
	public void OnClickChange()
	{
		main.tutorSystem.ClickEvent();
		main.tutorSystem.CheckEvent("tutor_pub_refresh_ok", true);


		// The sub-popup state is set before the stone check, so it is set even when the change is
		// refused.
		main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
		

		if (pd.stone < changeCost)
		{
			main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_STONE"), 1.0f);
			
			return;
		}
		
		popChange.SetActive(true);
	}
	
	
	public void Close()
	{
		main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
	}
	
	
	
	public void OkChange()
	{
		
		main.tutorSystem.ClickEvent();
		
		
		pd.AddStone(-changeCost);
		
		
		pd.CreatePubFriend();
		
		Make();
		
		main.SetTopData();
	}
}
