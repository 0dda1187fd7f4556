using System;
using System.IO;
using UnityEngine;
using Xunit;

public class BattleTests
{
	// MainScene's Play: the battle of the current stage.
	static Play Battle(int stage = 2)
	{
		Play p = Play.Main();
		PersistData pd = PersistData.GetInstance();
		pd.curStageNo = stage;
		pd.SetSpeechClear("tutor_play_game");
		pd.SetSpeechClear("tutor_gspeed_buy_ok");
		pd.heroData.Level = 20;
		pd.SetEquipedSlotStat(pd.heroData);
		p.Do("tap MainScene OnClickPlay", "wait 3");
		Assert.Equal("GameScene", p.Scene);
		return p;
	}

	[Fact]
	public void Scratch()
	{
		using (Play p = Battle())
		{
			for (int i = 0; i < 16; i++) { p.Do("wait 5"); File.WriteAllText("/tmp/battle/log.txt", p.Log); GameObject g = GameObject.Find("GameManager"); if (g == null) { File.AppendAllText("/tmp/battle/units.txt", p.Scene + "\n"); continue; } GameManager gm = g.GetComponent<GameManager>(); File.AppendAllText("/tmp/battle/units.txt", "t=" + i * 5 + " pause=" + gm.isPause + " defeat=" + GameData.GetInstance().isDefeat + " dlg=" + gm.um.dialogSystem.gameObject.activeInHierarchy + " kill=" + PersistData.GetInstance().killNum + " hero=" + gm.cHero.transform.position + " hp=" + gm.cHero.unitData.HealthPoint + " ani=" + gm.cHero.clip_name_attack + " wave=" + gm.monCamp.curWave + " att=" + gm.cHero.unitData.AttackPoint + " delay=" + gm.cHero.unitData.AttackDelay + " spd=" + gm.cHero.unitData.AttackSpeed + " lv=" + gm.cHero.unitData.Level + " exp=" + gm.cHero.unitData.Exp + " gold=" + PersistData.GetInstance().gold + "\n"); foreach (BaseUnit u in UnityEngine.Object.FindObjectsOfType<BaseUnit>()) File.AppendAllText("/tmp/battle/units.txt", "  " + u.name + " " + u.transform.position + " hp=" + u.unitData.HealthPoint + "\n"); }
			foreach (BaseUnit u in UnityEngine.Object.FindObjectsOfType<BaseUnit>()) File.AppendAllText("/tmp/battle/units.txt", u.GetType().Name + " " + u.name + " parent=" + (u.transform.parent == null ? "-" : u.transform.parent.name) + " coll=" + (u.coll2d != null) + "\n");
			File.WriteAllText("/tmp/battle/log.txt", p.Log);
		}
	}
}
