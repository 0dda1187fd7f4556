/*
 * Turns arrays of LitJson rows from game data tables into typed records: area costs, wave makeups,
 * hero levels, ally and monster units, option value ranges, and the weapon, sub and helm option
 * tables. Each Set method builds one new record per row, reads every column by a fixed name and
 * adds the record to one GameData collection. Integer columns use LitJson's (int) cast, text
 * columns use ToString, fractional columns use ParseTableFloat, and the option-range table uses
 * int.Parse. No method reads another method's collection. Rows are handled in array order, so an
 * exception on one row leaves the rows before it already added.
 */
using System;using System.Linq;using System.Collections;using System.Collections.Generic;using UnityEngine;using LitJson;

public partial class GameData{

  #region SetData

  /// <summary>
  /// Adds one AnotherWorldCostDB per row, with no key and no check for repeats. An empty array adds
  /// nothing. Material, Stone and BuffStone go through the (int) cast, so each must hold a JSON
  /// integer; a cell such as 5.0 or "5" makes the cast throw.
  /// </summary>
  public void SetAnotherWorldCostData(JsonData[] datas){
    foreach(JsonData data in datas){
      AnotherWorldCostDB e=new AnotherWorldCostDB();
      e.Material=(int)data["Material"];
      e.Stone=(int)data["Stone"];
      e.BuffStone=(int)data["BuffStone"];
      // ToString takes the JSON string value as it is, or writes a number out as text, so the Box
      // and DropItem cells may be written in either form.
      e.Box3=data["Box3"].ToString();
      e.Box4=data["Box4"].ToString();
      e.Box5=data["Box5"].ToString();
      e.DropItem=data["DropItem"].ToString();

      anotherWorldCostDBList.Add(e);
    }
  }
  /// <summary>
  /// Keeps monster counts and kind counts as strings, in three parallel slots chosen by column
  /// prefix: 0 for Mon, 1 for Elite, 2 for Boss. For example, a row with MonNum "4", EliteNum "1"
  /// and BossNum "0" gives NumList {"4","1","0"}.
  /// </summary>
  public void SetWaveTypeData(JsonData[] datas){
    foreach(JsonData data in datas){
      WaveTypeDB e=new WaveTypeDB();
      // These indexed writes need the WaveTypeDB constructor to have created NumList and
      // KindNumList with at least three slots. Otherwise the first write throws before the record
      // is added.
      e.NumList[0]=data["MonNum"].ToString();
      e.KindNumList[0]=data["MonKindNum"].ToString();
      e.NumList[1]=data["EliteNum"].ToString();
      e.KindNumList[1]=data["EliteKindNum"].ToString();
      e.NumList[2]=data["BossNum"].ToString();
      e.KindNumList[2]=data["BossKindNum"].ToString();
      // ParseTableFloat reads a JSON number as it is, and text with a dot, for example 1.5,
      // whatever the current culture.
      e.MonGap=ParseTableFloat(data["MonGap"]);

      waveTypeDBList.Add(e);
    }
  }
  /// <summary>
  /// Adds one HeroLevelDB per row, in array order. Level is stored as a field but is not used as a
  /// key or an index here, so any lookup by level has to search the collection or rely on the
  /// table's row order.
  /// </summary>
  public void SetHeroLevelData(JsonData[] datas){
    foreach(JsonData data in datas){
      HeroLevelDB e=new HeroLevelDB();
      e.Level=(int)data["Level"];
      e.Exp=(int)data["Exp"];
      e.AttackPoint=(int)data["AttackPoint"];
      // Reading through ParseTableFloat lets this column be written as 0, 0.05 or "0.05".
      // A plain (int) cast would reject the fractional forms.
      e.CriticalRate=ParseTableFloat(data["CriticalRate"]);
      e.CriticalPoint=(int)data["CriticalPoint"];
      e.HealthPoint=(int)data["HealthPoint"];
      e.DefensePoint=(int)data["DefensePoint"];
      e.PiercePoint=(int)data["PiercePoint"];
      // AvoidRate and AttackSpeed are read the same way as CriticalRate, so whole or fractional
      // numbers and numeric strings all work. The other stats here still need JSON integers.
      e.AvoidRate=ParseTableFloat(data["AvoidRate"]);
      e.AttackSpeed=ParseTableFloat(data["AttackSpeed"]);

      heroLevelDBList.Add(e);
    }
  }
  /// <summary>
  /// Builds one FriendDB per row and keys it by UnitId. Every column is read before the duplicate
  /// check, so a bad cell in a repeated row still throws. Columns that go through the (int) cast
  /// must hold JSON integers, while AttackDelay, CriticalRate, AvoidRate and MoveSpeed go through
  /// ParseTableFloat.
  /// </summary>
  public void SetUnitFriendData(JsonData[] datas)
  {
    foreach(JsonData data in datas){
      FriendDB e=new FriendDB();
      e.UnitId=data["UnitId"].ToString();
      e.Grade=(int)data["Grade"];
      e.Name=data["Name"].ToString();
      e.Type=(int)data["Type"];
      e.TypeDesc=data["TypeDesc"].ToString();
      e.Rarity=(int)data["Rarity"];
      e.AttackDelay=ParseTableFloat(data["AttackDelay"]);
      e.AttackPoint=(int)data["AttackPoint"];
      e.HealthPoint=(int)data["HealthPoint"];
      e.DefensePoint=(int)data["DefensePoint"];
      e.PiercePoint=(int)data["PiercePoint"];
      e.CriticalRate=ParseTableFloat(data["CriticalRate"]);
      e.AvoidRate=ParseTableFloat(data["AvoidRate"]);
      e.MoveSpeed=ParseTableFloat(data["MoveSpeed"]);

      // Rank has six slots in column order: 0 NoRank, 1 CRank, 2 BRank, 3 ARank, 4 AARank, 5
      // SRank. For example, Rank[3] holds the ARank cell. FriendDB must supply an array of at
      // least six slots.
      e.Rank[0]=(int)data["NoRank"];
      e.Rank[1]=(int)data["CRank"];
      e.Rank[2]=(int)data["BRank"];
      e.Rank[3]=(int)data["ARank"];
      e.Rank[4]=(int)data["AARank"];
      e.Rank[5]=(int)data["SRank"];

      e.Desc=data["Desc"].ToString();

      // The first row with a given UnitId stays in the collection. A later row with the same id is
      // logged through PLogger with a "duplicate id:" prefix and then dropped. Entries left by an
      // earlier call are kept in the same way.
      if(!unitFriendDBList.ContainsKey(e.UnitId)){
        unitFriendDBList.Add(e.UnitId,e);
      }else{PLogger.Log("duplicate id:"+e.UnitId);}
    }
  }
  /// <summary>
  /// Builds one MonDB per row and keys it by UnitId, in the same way as SetUnitFriendData.
  /// HealthPoint, AttackPoint, DefensePoint, PiercePoint, GoldWeight and Exp must be JSON integers.
  /// AttackDelay, MoveSpeed and WeakenTime go through ParseTableFloat.
  /// </summary>
  public void SetUnitMonData(JsonData[] datas){
    foreach(JsonData data in datas){
      MonDB e=new MonDB();
      e.UnitId=data["UnitId"].ToString();
      e.Name=data["Name"].ToString();
      e.MonType=(int)data["MonType"];
      e.HealthPoint=(int)data["HealthPoint"];
      e.AttackPoint=(int)data["AttackPoint"];
      e.DefensePoint=(int)data["DefensePoint"];
      e.PiercePoint=(int)data["PiercePoint"];
      e.AttackDelay=ParseTableFloat(data["AttackDelay"]);
      e.MoveSpeed=ParseTableFloat(data["MoveSpeed"]);
      // MaxWeakenPoint must be a whole JSON integer because it goes through the cast. WeakenTime
      // may be fractional because it is read by ParseTableFloat.
      e.MaxWeakenPoint=(int)data["MaxWeakenPoint"];
      e.WeakenTime=ParseTableFloat(data["WeakenTime"]);
      e.GoldWeight=(int)data["GoldWeight"];
      e.Exp=(int)data["Exp"];

      // When the id is already present, the earlier record is kept and only the bare id is written
      // with Debug.Log, with no prefix, so the log line shows just the id text.
      if(unitMonDBList.ContainsKey(e.UnitId)){
        Debug.Log(e.UnitId);
      }else{
        unitMonDBList.Add(e.UnitId,e);
      }
    }
  }

  /// <summary>
  /// Reads every cell as ToString and then int.Parse, so a JSON integer 7 and a string "7" both
  /// give 7. Fractional text such as "7.5", empty text and values outside the int range make
  /// int.Parse throw. Records are added without a key, in row order.
  /// </summary>
  public void SetOptionNumData(JsonData[] datas){
    foreach(JsonData data in datas){
      OptionNumDB e=new OptionNumDB();
      // The slot index follows grade order: 0 Normal, 1 Rare, 2 Legend, 3 Ancient, 4 Divine.
      // NormalMin and NormalMax hold the plain range of every grade, not only Normal. For example,
      // NormalMax[2] comes from LegendMax.
      e.NormalMin[0]=int.Parse(data["NormalMin"].ToString());
      e.NormalMax[0]=int.Parse(data["NormalMax"].ToString());
      e.NormalMin[1]=int.Parse(data["RareMin"].ToString());
      e.NormalMax[1]=int.Parse(data["RareMax"].ToString());
      e.NormalMin[2]=int.Parse(data["LegendMin"].ToString());
      e.NormalMax[2]=int.Parse(data["LegendMax"].ToString());
      e.NormalMin[3]=int.Parse(data["AncientMin"].ToString());
      e.NormalMax[3]=int.Parse(data["AncientMax"].ToString());
      e.NormalMin[4]=int.Parse(data["DivineMin"].ToString());
      e.NormalMax[4]=int.Parse(data["DivineMax"].ToString());
      // TransMin and TransMax use the same five-grade order as NormalMin and NormalMax. For
      // example, TransMin[4] comes from DivineTransMin, so one index picks one grade in all four
      // arrays.
      e.TransMin[0]=int.Parse(data["NormalTransMin"].ToString());
      e.TransMax[0]=int.Parse(data["NormalTransMax"].ToString());
      e.TransMin[1]=int.Parse(data["RareTransMin"].ToString());
      e.TransMax[1]=int.Parse(data["RareTransMax"].ToString());
      e.TransMin[2]=int.Parse(data["LegendTransMin"].ToString());
      e.TransMax[2]=int.Parse(data["LegendTransMax"].ToString());
      e.TransMin[3]=int.Parse(data["AncientTransMin"].ToString());
      e.TransMax[3]=int.Parse(data["AncientTransMax"].ToString());
      e.TransMin[4]=int.Parse(data["DivineTransMin"].ToString());
      e.TransMax[4]=int.Parse(data["DivineTransMax"].ToString());

      optionNumDBList.Add(e);
    }
  }
  /// <summary>
  /// Fills an EquipOptionDB with twelve option slots and twelve trans slots. Column number N goes
  /// to index N-1, so Option3, OptionRate3, OptionMin3 and OptionMax3 all land at index 2. Every
  /// Rate, Min and Max cell, as well as Grade, PairType and OptionLv, must be a JSON integer.
  /// SetSubOptionData and SetHelmOptionData read the same layout, so a column change must be made
  /// in all three.
  /// </summary>
  public void SetWeaponOptionData(JsonData[] datas){
    foreach(JsonData data in datas){
      EquipOptionDB e=new EquipOptionDB();
      e.OptionID=data["OptionID"].ToString();
      e.Grade=(int)data["Grade"];
      e.PairType=(int)data["PairType"];
      e.OptionLv=(int)data["OptionLv"];

      // Option, OptionRate, OptionMin and OptionMax are parallel arrays: one index describes one
      // slot across all four. EquipOptionDB must supply at least twelve entries in each array.
      e.Option[0]=data["Option1"].ToString();
      e.OptionRate[0]=(int)data["OptionRate1"];
      e.OptionMin[0]=(int)data["OptionMin1"];
      e.OptionMax[0]=(int)data["OptionMax1"];
      e.Option[1]=data["Option2"].ToString();
      e.OptionRate[1]=(int)data["OptionRate2"];
      e.OptionMin[1]=(int)data["OptionMin2"];
      e.OptionMax[1]=(int)data["OptionMax2"];
      e.Option[2]=data["Option3"].ToString();
      e.OptionRate[2]=(int)data["OptionRate3"];
      e.OptionMin[2]=(int)data["OptionMin3"];
      e.OptionMax[2]=(int)data["OptionMax3"];
      e.Option[3]=data["Option4"].ToString();
      e.OptionRate[3]=(int)data["OptionRate4"];
      e.OptionMin[3]=(int)data["OptionMin4"];
      e.OptionMax[3]=(int)data["OptionMax4"];
      e.Option[4]=data["Option5"].ToString();
      e.OptionRate[4]=(int)data["OptionRate5"];
      e.OptionMin[4]=(int)data["OptionMin5"];
      e.OptionMax[4]=(int)data["OptionMax5"];
      e.Option[5]=data["Option6"].ToString();
      e.OptionRate[5]=(int)data["OptionRate6"];
      e.OptionMin[5]=(int)data["OptionMin6"];
      e.OptionMax[5]=(int)data["OptionMax6"];
      e.Option[6]=data["Option7"].ToString();
      e.OptionRate[6]=(int)data["OptionRate7"];
      e.OptionMin[6]=(int)data["OptionMin7"];
      e.OptionMax[6]=(int)data["OptionMax7"];
      e.Option[7]=data["Option8"].ToString();
      e.OptionRate[7]=(int)data["OptionRate8"];
      e.OptionMin[7]=(int)data["OptionMin8"];
      e.OptionMax[7]=(int)data["OptionMax8"];
      e.Option[8]=data["Option9"].ToString();
      e.OptionRate[8]=(int)data["OptionRate9"];
      e.OptionMin[8]=(int)data["OptionMin9"];
      e.OptionMax[8]=(int)data["OptionMax9"];
      e.Option[9]=data["Option10"].ToString();
      e.OptionRate[9]=(int)data["OptionRate10"];
      e.OptionMin[9]=(int)data["OptionMin10"];
      e.OptionMax[9]=(int)data["OptionMax10"];
      e.Option[10]=data["Option11"].ToString();
      e.OptionRate[10]=(int)data["OptionRate11"];
      e.OptionMin[10]=(int)data["OptionMin11"];
      e.OptionMax[10]=(int)data["OptionMax11"];
      e.Option[11]=data["Option12"].ToString();
      e.OptionRate[11]=(int)data["OptionRate12"];
      e.OptionMin[11]=(int)data["OptionMin12"];
      e.OptionMax[11]=(int)data["OptionMax12"];

      // The Trans arrays follow the same N to N-1 numbering and the same parallel layout as the
      // plain option arrays, again with twelve slots.
      e.TransOption[0]=data["TransOption1"].ToString();
      e.TransOptionRate[0]=(int)data["TransOptionRate1"];
      e.TransOptionMin[0]=(int)data["TransOptionMin1"];
      e.TransOptionMax[0]=(int)data["TransOptionMax1"];
      e.TransOption[1]=data["TransOption2"].ToString();
      e.TransOptionRate[1]=(int)data["TransOptionRate2"];
      e.TransOptionMin[1]=(int)data["TransOptionMin2"];
      e.TransOptionMax[1]=(int)data["TransOptionMax2"];
      e.TransOption[2]=data["TransOption3"].ToString();
      e.TransOptionRate[2]=(int)data["TransOptionRate3"];
      e.TransOptionMin[2]=(int)data["TransOptionMin3"];
      e.TransOptionMax[2]=(int)data["TransOptionMax3"];
      e.TransOption[3]=data["TransOption4"].ToString();
      e.TransOptionRate[3]=(int)data["TransOptionRate4"];
      e.TransOptionMin[3]=(int)data["TransOptionMin4"];
      e.TransOptionMax[3]=(int)data["TransOptionMax4"];
      e.TransOption[4]=data["TransOption5"].ToString();
      e.TransOptionRate[4]=(int)data["TransOptionRate5"];
      e.TransOptionMin[4]=(int)data["TransOptionMin5"];
      e.TransOptionMax[4]=(int)data["TransOptionMax5"];
      e.TransOption[5]=data["TransOption6"].ToString();
      e.TransOptionRate[5]=(int)data["TransOptionRate6"];
      e.TransOptionMin[5]=(int)data["TransOptionMin6"];
      e.TransOptionMax[5]=(int)data["TransOptionMax6"];
      e.TransOption[6]=data["TransOption7"].ToString();
      e.TransOptionRate[6]=(int)data["TransOptionRate7"];
      e.TransOptionMin[6]=(int)data["TransOptionMin7"];
      e.TransOptionMax[6]=(int)data["TransOptionMax7"];
      e.TransOption[7]=data["TransOption8"].ToString();
      e.TransOptionRate[7]=(int)data["TransOptionRate8"];
      e.TransOptionMin[7]=(int)data["TransOptionMin8"];
      e.TransOptionMax[7]=(int)data["TransOptionMax8"];
      e.TransOption[8]=data["TransOption9"].ToString();
      e.TransOptionRate[8]=(int)data["TransOptionRate9"];
      e.TransOptionMin[8]=(int)data["TransOptionMin9"];
      e.TransOptionMax[8]=(int)data["TransOptionMax9"];
      e.TransOption[9]=data["TransOption10"].ToString();
      e.TransOptionRate[9]=(int)data["TransOptionRate10"];
      e.TransOptionMin[9]=(int)data["TransOptionMin10"];
      e.TransOptionMax[9]=(int)data["TransOptionMax10"];
      e.TransOption[10]=data["TransOption11"].ToString();
      e.TransOptionRate[10]=(int)data["TransOptionRate11"];
      e.TransOptionMin[10]=(int)data["TransOptionMin11"];
      e.TransOptionMax[10]=(int)data["TransOptionMax11"];
      e.TransOption[11]=data["TransOption12"].ToString();
      e.TransOptionRate[11]=(int)data["TransOptionRate12"];
      e.TransOptionMin[11]=(int)data["TransOptionMin12"];
      e.TransOptionMax[11]=(int)data["TransOptionMax12"];

      // The record is keyed by OptionID with no ContainsKey check before it, so what a repeated
      // OptionID does depends on this collection's Add.
      weaponOptionDBList.Add(e.OptionID,e);
    }
  }
  /// <summary>
  /// Reads the same column layout into EquipOptionDB as SetWeaponOptionData. Only the target
  /// collection differs, so the same rules apply: column N goes to index N-1, and the integer cells
  /// must be JSON integers.
  /// </summary>
  public void SetSubOptionData(JsonData[] datas){
    foreach(JsonData data in datas){
      EquipOptionDB e=new EquipOptionDB();
      e.OptionID=data["OptionID"].ToString();
      e.Grade=(int)data["Grade"];
      e.PairType=(int)data["PairType"];
      e.OptionLv=(int)data["OptionLv"];

      e.Option[0]=data["Option1"].ToString();
      e.OptionRate[0]=(int)data["OptionRate1"];
      e.OptionMin[0]=(int)data["OptionMin1"];
      e.OptionMax[0]=(int)data["OptionMax1"];
      e.Option[1]=data["Option2"].ToString();
      e.OptionRate[1]=(int)data["OptionRate2"];
      e.OptionMin[1]=(int)data["OptionMin2"];
      e.OptionMax[1]=(int)data["OptionMax2"];
      e.Option[2]=data["Option3"].ToString();
      e.OptionRate[2]=(int)data["OptionRate3"];
      e.OptionMin[2]=(int)data["OptionMin3"];
      e.OptionMax[2]=(int)data["OptionMax3"];
      e.Option[3]=data["Option4"].ToString();
      e.OptionRate[3]=(int)data["OptionRate4"];
      e.OptionMin[3]=(int)data["OptionMin4"];
      e.OptionMax[3]=(int)data["OptionMax4"];
      e.Option[4]=data["Option5"].ToString();
      e.OptionRate[4]=(int)data["OptionRate5"];
      e.OptionMin[4]=(int)data["OptionMin5"];
      e.OptionMax[4]=(int)data["OptionMax5"];
      e.Option[5]=data["Option6"].ToString();
      e.OptionRate[5]=(int)data["OptionRate6"];
      e.OptionMin[5]=(int)data["OptionMin6"];
      e.OptionMax[5]=(int)data["OptionMax6"];
      e.Option[6]=data["Option7"].ToString();
      e.OptionRate[6]=(int)data["OptionRate7"];
      e.OptionMin[6]=(int)data["OptionMin7"];
      e.OptionMax[6]=(int)data["OptionMax7"];
      e.Option[7]=data["Option8"].ToString();
      e.OptionRate[7]=(int)data["OptionRate8"];
      e.OptionMin[7]=(int)data["OptionMin8"];
      e.OptionMax[7]=(int)data["OptionMax8"];
      e.Option[8]=data["Option9"].ToString();
      e.OptionRate[8]=(int)data["OptionRate9"];
      e.OptionMin[8]=(int)data["OptionMin9"];
      e.OptionMax[8]=(int)data["OptionMax9"];
      e.Option[9]=data["Option10"].ToString();
      e.OptionRate[9]=(int)data["OptionRate10"];
      e.OptionMin[9]=(int)data["OptionMin10"];
      e.OptionMax[9]=(int)data["OptionMax10"];
      e.Option[10]=data["Option11"].ToString();
      e.OptionRate[10]=(int)data["OptionRate11"];
      e.OptionMin[10]=(int)data["OptionMin11"];
      e.OptionMax[10]=(int)data["OptionMax11"];
      e.Option[11]=data["Option12"].ToString();
      e.OptionRate[11]=(int)data["OptionRate12"];
      e.OptionMin[11]=(int)data["OptionMin12"];
      e.OptionMax[11]=(int)data["OptionMax12"];

      e.TransOption[0]=data["TransOption1"].ToString();
      e.TransOptionRate[0]=(int)data["TransOptionRate1"];
      e.TransOptionMin[0]=(int)data["TransOptionMin1"];
      e.TransOptionMax[0]=(int)data["TransOptionMax1"];
      e.TransOption[1]=data["TransOption2"].ToString();
      e.TransOptionRate[1]=(int)data["TransOptionRate2"];
      e.TransOptionMin[1]=(int)data["TransOptionMin2"];
      e.TransOptionMax[1]=(int)data["TransOptionMax2"];
      e.TransOption[2]=data["TransOption3"].ToString();
      e.TransOptionRate[2]=(int)data["TransOptionRate3"];
      e.TransOptionMin[2]=(int)data["TransOptionMin3"];
      e.TransOptionMax[2]=(int)data["TransOptionMax3"];
      e.TransOption[3]=data["TransOption4"].ToString();
      e.TransOptionRate[3]=(int)data["TransOptionRate4"];
      e.TransOptionMin[3]=(int)data["TransOptionMin4"];
      e.TransOptionMax[3]=(int)data["TransOptionMax4"];
      e.TransOption[4]=data["TransOption5"].ToString();
      e.TransOptionRate[4]=(int)data["TransOptionRate5"];
      e.TransOptionMin[4]=(int)data["TransOptionMin5"];
      e.TransOptionMax[4]=(int)data["TransOptionMax5"];
      e.TransOption[5]=data["TransOption6"].ToString();
      e.TransOptionRate[5]=(int)data["TransOptionRate6"];
      e.TransOptionMin[5]=(int)data["TransOptionMin6"];
      e.TransOptionMax[5]=(int)data["TransOptionMax6"];
      e.TransOption[6]=data["TransOption7"].ToString();
      e.TransOptionRate[6]=(int)data["TransOptionRate7"];
      e.TransOptionMin[6]=(int)data["TransOptionMin7"];
      e.TransOptionMax[6]=(int)data["TransOptionMax7"];
      e.TransOption[7]=data["TransOption8"].ToString();
      e.TransOptionRate[7]=(int)data["TransOptionRate8"];
      e.TransOptionMin[7]=(int)data["TransOptionMin8"];
      e.TransOptionMax[7]=(int)data["TransOptionMax8"];
      e.TransOption[8]=data["TransOption9"].ToString();
      e.TransOptionRate[8]=(int)data["TransOptionRate9"];
      e.TransOptionMin[8]=(int)data["TransOptionMin9"];
      e.TransOptionMax[8]=(int)data["TransOptionMax9"];
      e.TransOption[9]=data["TransOption10"].ToString();
      e.TransOptionRate[9]=(int)data["TransOptionRate10"];
      e.TransOptionMin[9]=(int)data["TransOptionMin10"];
      e.TransOptionMax[9]=(int)data["TransOptionMax10"];
      e.TransOption[10]=data["TransOption11"].ToString();
      e.TransOptionRate[10]=(int)data["TransOptionRate11"];
      e.TransOptionMin[10]=(int)data["TransOptionMin11"];
      e.TransOptionMax[10]=(int)data["TransOptionMax11"];
      e.TransOption[11]=data["TransOption12"].ToString();
      e.TransOptionRate[11]=(int)data["TransOptionRate12"];
      e.TransOptionMin[11]=(int)data["TransOptionMin12"];
      e.TransOptionMax[11]=(int)data["TransOptionMax12"];

      // Keyed by OptionID with no ContainsKey check, the same as the weapon table.
      subOptionDBList.Add(e.OptionID,e);
    }
  }
  /// <summary>
  /// Reads the same column layout as the weapon and sub option tables and stores the result in
  /// helmOptionDBList, so a schema change must be made in all three methods.
  /// </summary>
  public void SetHelmOptionData(JsonData[] datas){
    foreach(JsonData data in datas){
      EquipOptionDB e=new EquipOptionDB();
      e.OptionID=data["OptionID"].ToString();
      e.Grade=(int)data["Grade"];
      e.PairType=(int)data["PairType"];
      e.OptionLv=(int)data["OptionLv"];

      e.Option[0]=data["Option1"].ToString();
      e.OptionRate[0]=(int)data["OptionRate1"];
      e.OptionMin[0]=(int)data["OptionMin1"];
      e.OptionMax[0]=(int)data["OptionMax1"];
      e.Option[1]=data["Option2"].ToString();
      e.OptionRate[1]=(int)data["OptionRate2"];
      e.OptionMin[1]=(int)data["OptionMin2"];
      e.OptionMax[1]=(int)data["OptionMax2"];
      e.Option[2]=data["Option3"].ToString();
      e.OptionRate[2]=(int)data["OptionRate3"];
      e.OptionMin[2]=(int)data["OptionMin3"];
      e.OptionMax[2]=(int)data["OptionMax3"];
      e.Option[3]=data["Option4"].ToString();
      e.OptionRate[3]=(int)data["OptionRate4"];
      e.OptionMin[3]=(int)data["OptionMin4"];
      e.OptionMax[3]=(int)data["OptionMax4"];
      e.Option[4]=data["Option5"].ToString();
      e.OptionRate[4]=(int)data["OptionRate5"];
      e.OptionMin[4]=(int)data["OptionMin5"];
      e.OptionMax[4]=(int)data["OptionMax5"];
      e.Option[5]=data["Option6"].ToString();
      e.OptionRate[5]=(int)data["OptionRate6"];
      e.OptionMin[5]=(int)data["OptionMin6"];
      e.OptionMax[5]=(int)data["OptionMax6"];
      e.Option[6]=data["Option7"].ToString();
      e.OptionRate[6]=(int)data["OptionRate7"];
      e.OptionMin[6]=(int)data["OptionMin7"];
      e.OptionMax[6]=(int)data["OptionMax7"];
      e.Option[7]=data["Option8"].ToString();
      e.OptionRate[7]=(int)data["OptionRate8"];
      e.OptionMin[7]=(int)data["OptionMin8"];
      e.OptionMax[7]=(int)data["OptionMax8"];
      e.Option[8]=data["Option9"].ToString();
      e.OptionRate[8]=(int)data["OptionRate9"];
      e.OptionMin[8]=(int)data["OptionMin9"];
      e.OptionMax[8]=(int)data["OptionMax9"];
      e.Option[9]=data["Option10"].ToString();
      e.OptionRate[9]=(int)data["OptionRate10"];
      e.OptionMin[9]=(int)data["OptionMin10"];
      e.OptionMax[9]=(int)data["OptionMax10"];
      e.Option[10]=data["Option11"].ToString();
      e.OptionRate[10]=(int)data["OptionRate11"];
      e.OptionMin[10]=(int)data["OptionMin11"];
      e.OptionMax[10]=(int)data["OptionMax11"];
      e.Option[11]=data["Option12"].ToString();
      e.OptionRate[11]=(int)data["OptionRate12"];
      e.OptionMin[11]=(int)data["OptionMin12"];
      e.OptionMax[11]=(int)data["OptionMax12"];

      e.TransOption[0]=data["TransOption1"].ToString();
      e.TransOptionRate[0]=(int)data["TransOptionRate1"];
      e.TransOptionMin[0]=(int)data["TransOptionMin1"];
      e.TransOptionMax[0]=(int)data["TransOptionMax1"];
      e.TransOption[1]=data["TransOption2"].ToString();
      e.TransOptionRate[1]=(int)data["TransOptionRate2"];
      e.TransOptionMin[1]=(int)data["TransOptionMin2"];
      e.TransOptionMax[1]=(int)data["TransOptionMax2"];
      e.TransOption[2]=data["TransOption3"].ToString();
      e.TransOptionRate[2]=(int)data["TransOptionRate3"];
      e.TransOptionMin[2]=(int)data["TransOptionMin3"];
      e.TransOptionMax[2]=(int)data["TransOptionMax3"];
      e.TransOption[3]=data["TransOption4"].ToString();
      e.TransOptionRate[3]=(int)data["TransOptionRate4"];
      e.TransOptionMin[3]=(int)data["TransOptionMin4"];
      e.TransOptionMax[3]=(int)data["TransOptionMax4"];
      e.TransOption[4]=data["TransOption5"].ToString();
      e.TransOptionRate[4]=(int)data["TransOptionRate5"];
      e.TransOptionMin[4]=(int)data["TransOptionMin5"];
      e.TransOptionMax[4]=(int)data["TransOptionMax5"];
      e.TransOption[5]=data["TransOption6"].ToString();
      e.TransOptionRate[5]=(int)data["TransOptionRate6"];
      e.TransOptionMin[5]=(int)data["TransOptionMin6"];
      e.TransOptionMax[5]=(int)data["TransOptionMax6"];
      e.TransOption[6]=data["TransOption7"].ToString();
      e.TransOptionRate[6]=(int)data["TransOptionRate7"];
      e.TransOptionMin[6]=(int)data["TransOptionMin7"];
      e.TransOptionMax[6]=(int)data["TransOptionMax7"];
      e.TransOption[7]=data["TransOption8"].ToString();
      e.TransOptionRate[7]=(int)data["TransOptionRate8"];
      e.TransOptionMin[7]=(int)data["TransOptionMin8"];
      e.TransOptionMax[7]=(int)data["TransOptionMax8"];
      e.TransOption[8]=data["TransOption9"].ToString();
      e.TransOptionRate[8]=(int)data["TransOptionRate9"];
      e.TransOptionMin[8]=(int)data["TransOptionMin9"];
      e.TransOptionMax[8]=(int)data["TransOptionMax9"];
      e.TransOption[9]=data["TransOption10"].ToString();
      e.TransOptionRate[9]=(int)data["TransOptionRate10"];
      e.TransOptionMin[9]=(int)data["TransOptionMin10"];
      e.TransOptionMax[9]=(int)data["TransOptionMax10"];
      e.TransOption[10]=data["TransOption11"].ToString();
      e.TransOptionRate[10]=(int)data["TransOptionRate11"];
      e.TransOptionMin[10]=(int)data["TransOptionMin11"];
      e.TransOptionMax[10]=(int)data["TransOptionMax11"];
      e.TransOption[11]=data["TransOption12"].ToString();
      e.TransOptionRate[11]=(int)data["TransOptionRate12"];
      e.TransOptionMin[11]=(int)data["TransOptionMin12"];
      e.TransOptionMax[11]=(int)data["TransOptionMax12"];

      // Keyed by OptionID with no ContainsKey check, the same as the weapon and sub option tables.
      helmOptionDBList.Add(e.OptionID,e);
    }
  }

  #endregion
}
