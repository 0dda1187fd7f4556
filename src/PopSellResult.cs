/*
 * Result popup for friend disassembly. SetData fills one label per reward and hides the parent row
 * of any reward with a count of 0 or less. Enabling it marks the parent as SELL_RESULT and
 * repositions the grid so that only the visible rows are laid out; disabling returns the parent to
 * MAIN.
 */
using UnityEngine;

public class PopSellResult : PopSubBase
{
	public PopFriend cParent;

	public UIGrid grid;

	public UILabel txt_ether_num;
	public UILabel txt_awStone_num;
	public UILabel txt_ticket_num;
	public UILabel txt_stone_num;
	public UILabel txt_gold_num;
	public UILabel txt_soul_num;

	void OnEnable()
	{
        cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
        cParent.curState = GameType.E_FriendState.SELL_RESULT;

		grid.Reposition();
	}

	void OnDisable()
	{
        cParent.main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
        cParent.curState = GameType.E_FriendState.MAIN;
	}
	

	//결과 UI숫자셋팅
	void SetUICount( UILabel lb_num, long count )
	{
		if( count > 0 )
		{
			// N0 adds group separators with no decimals, for example 12345 shows as "12,345" in a
			// culture that groups with commas.
			lb_num.text = string.Format( "{0:N0}", count );
			lb_num.transform.parent.gameObject.SetActive( true );
		}
		else
			lb_num.transform.parent.gameObject.SetActive( false );
	}

	public void SetData( int ether, int awStone, int ticket, int stone, int gold, int soul )
	{
		SetUICount( txt_ether_num, ether );
		SetUICount( txt_awStone_num, awStone );
		SetUICount( txt_ticket_num, ticket );
		SetUICount( txt_stone_num, stone );
		SetUICount( txt_gold_num, gold );
		SetUICount( txt_soul_num, soul );
	}

#region close.Check

	public void OnClickOk()
	{
		Close();
	}
#endregion close.Check
}
