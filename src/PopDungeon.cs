/*
 * Drives the dungeon popup. On enable it fills the tier slots and shows the info for the tier
 * selected in gd.dungeonTierIdx: name, description, cost and reward icons. OnClickChallenge opens
 * the entry popup once the tier is unlocked. PlayDungeon then pays the cost and loads the game
 * scene in dungeon mode.
 */
using UnityEngine;

public class PopDungeon : PopBase
{
    public PopEnterDungeon cPopEnterDungeon;
    public PopChallengeResult cPopChallengeResult;

    public Transform tierContents;
    public UILabel txt_own_ticket;
    public UILabel txt_own_stone;
    public UILabel txt_desc;
    public UILabel txt_name;
    public UILabel txt_cost;
    public GameObject spr_ticket;
    public GameObject spr_stone;

    public Transform t_reward;  

    DungeonTierSlot curSlot;
    PersistData pd = PersistData.GetInstance();
    GameData gd = GameData.GetInstance();
    
    void OnEnable()
    {
        Make();
    }

    void OnDisable()
    {
        cPopChallengeResult.gameObject.SetActive(false);
    }

    public override void Make()
    {
        SetTierSlot();
        SetInfo();
    }

    /// <summary>
    /// The cost shown is the ticket cost when the player has enough tickets, and the stone cost
    /// otherwise, even if the stones are also short.
    /// </summary>
    public void SetInfo()
    {
        TierDB tierDB = gd.challengeTierDBList[gd.dungeonTierIdx];
        LangMgr.Instance.SetUILabelFont(txt_name);
        // The tier number shown is one-based: index 0 displays as 1.
        txt_name.text = string.Format(gd.ChangeLanguage("@dungeon9"), gd.dungeonTierIdx + 1);
        gd.SetLabelLanguage(txt_desc, tierDB.Desc);
        txt_own_ticket.text = pd.ticket.ToString();
        txt_own_stone.text = pd.stone.ToString();
        if (pd.ticket >= tierDB.Ticket)
        {
            txt_cost.text = tierDB.Ticket.ToString();
            spr_ticket.SetActive(true);
            spr_stone.SetActive(false);
        }
        else
        {
            txt_cost.text = tierDB.Stone.ToString();
            spr_stone.SetActive(true);
            spr_ticket.SetActive(false);
        }

        // Each reward cell hides all its children, then shows the child named by that index's
        // RewardIcon. If none matches, it uses spr_box with that name as the sprite, so RewardIcon
        // needs an entry for each cell.
        for (int i = 0; i < t_reward.childCount; i++)
        {
            Transform t = t_reward.GetChild(i);
            for (int j = 0; j < t.childCount; j++)
            {
                t.GetChild(j).gameObject.SetActive(false);
            }

            Transform box = t.Find(tierDB.RewardIcon[i]);
            if (box != null)
            {
                box.gameObject.SetActive(true);
            }
            else
            {
                box = t.Find("spr_box");
                UISprite spr = box.GetComponent<UISprite>();
                spr.spriteName = tierDB.RewardIcon[i];
                spr.gameObject.SetActive(true);
            }
        }
    }

    public void SetResult(GameType.E_StageMode mode)
    {
        cPopChallengeResult.SetData();
        cPopChallengeResult.gameObject.SetActive(true);
    }

    /// <summary>
    /// Uses the same ticket-first order as the display in SetInfo. Stones are spent only when
    /// tickets are short, and nothing is deducted when both are short.
    /// </summary>
    bool UseCost()
    {
        TierDB tierDB = gd.challengeTierDBList[gd.dungeonTierIdx];
        if (pd.ticket >= tierDB.Ticket)
        {
            pd.AddTicket(-tierDB.Ticket);
            return true;
        }
        else if (pd.stone >= tierDB.Stone)
        {
            pd.AddStone(-tierDB.Stone);
            return true;
        }
        return false;
    }

    public void OnClickChallenge()
    {       
        TierDB tierDB = gd.challengeTierDBList[gd.dungeonTierIdx];
        // The comparison is strict, so a tier with UnlockStage 50 needs maxStage of at least 51.
        if (pd.maxStage > tierDB.UnlockStage)
        {
            cPopEnterDungeon.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// The cost is paid before any mode flags change, so a failed payment leaves the game state
    /// untouched and only shows a message.
    /// </summary>
    public void PlayDungeon()
    {
        if (!UseCost())
        {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_STONE"), 1, 0);
            return;
        }
        // Resets the dungeon run state: the points, the boss flag and result mode are set before
        // the scene load.
        gd.stageMode = GameType.E_StageMode.DUNGEON;
        gd.dungeonPoint = 0;
        gd.isDungeonBoss = false;
        gd.isResultMode = true;
        main.cLoading.LoadLevel("GameScene");
    }

    /// <summary>
    /// Each slot gets its child index as its tier index, so slot order must match the tier table
    /// order.
    /// </summary>
    public void SetTierSlot()
    {
        for (int i = 0; i < tierContents.childCount; i++)
        {
             DungeonTierSlot slot = tierContents.GetChild(i).GetComponent<DungeonTierSlot>();   
            slot.SetData(i);
        }
    }

    
    
}
