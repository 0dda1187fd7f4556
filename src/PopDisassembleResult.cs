/*
 * Lists the materials gained from a disassembly, one row per currency. Opening sets the equip
 * screen state to DISASSEMBLE_RESULT. PopDisassemble depends on this: it enables this popup before
 * hiding itself, and its OnDisable resets the state only while the state is still DISASSEMBLE.
 */
using UnityEngine;

public class PopDisassembleResult : PopSubBase 
{
	public PopEquip cParent;

	public UIGrid grid;
	public UILabel txt_ether_num;
	public UILabel txt_awStone_num;
	public UILabel txt_ticket_num;
	public UILabel txt_stone_num;
	public UILabel txt_gold_num;

	void OnEnable()
	{
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);

		cParent.curState = GameType.E_EquipState.DISASSEMBLE_RESULT;

		grid.Reposition();
	}

	void OnDisable()
	{
		cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);

		cParent.curState = GameType.E_EquipState.MAIN;
	}

	void SetUICount(UILabel lb_num, long count)
	{
		// Rows with zero are hidden by deactivating the label's parent; e.g. 12345 shows as
		// 12,345.
		if(count > 0)
		{
			lb_num.text = string.Format("{0:N0}",count);
			lb_num.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			lb_num.transform.parent.gameObject.SetActive(false);
		}
	}

	public void SetData(int ether, int awStone, int ticket, int stone,int gold)
	{
		SetUICount(txt_ether_num,ether);
		SetUICount(txt_awStone_num,awStone);
		SetUICount(txt_ticket_num,ticket);
		SetUICount(txt_stone_num,stone);
		SetUICount(txt_gold_num,gold);
	}

	public void OnClickOk()
	{
		Close();
	}
}
