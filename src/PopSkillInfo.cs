/*
 * Fills the skill panel from the weapon of an equipment set. The name, cooldown and description
 * come from the weapon's EquipDB row, and SkillParam fills up to two skill labels.
 */
using UnityEngine;

public class PopSkillInfo : MonoBehaviour
{
    //------------
    //스킬
    //------------
    public UILabel txt_name;
    public UILabel txt_cooltime;
    public UILabel txt_desc;
    public UILabel txt_skill1;
    public UILabel txt_skill2;

    GameData gd = GameData.GetInstance();

	public void SetData( EquipSetDB db )
    {
		EquipDB weapondb = gd.GetEquipDB( db.WeaponId, GameType.E_EquipType.WEAPON );
		
		gd.SetLabelLanguage( txt_name, weapondb.SkillName, false );
		txt_cooltime.text = weapondb.CoolTime.ToString();
		gd.SetLabelLanguage( txt_desc, weapondb.SkillDesc, false );

		// SkillParam holds entries separated by "/", each in the form "key=value;...". A label
		// shows the key and the first value, so "ATK=10;20" gives "ATK:10". With one entry, the
		// second label shows "-". With three or more entries, neither label is changed. An entry
		// without "=" throws on s2[1].
		string[] s1 = weapondb.SkillParam.Split( "/".ToCharArray() );
		if( s1.Length == 1 )
		{
			string[] s2 = s1[ 0 ].Split( "=".ToCharArray() );
			string[] s3 = s2[1].Split( ";".ToCharArray() );
			if( s3.Length == 1 )
				txt_skill1.text = s2[ 0 ] + ":" + s3[0];
			else
				txt_skill1.text = s2[ 0 ] + ":" + s3[0];

			txt_skill2.text = "-";
		}
		else if( s1.Length == 2 )
		{
			string[] s2 = s1[ 0 ].Split( "=".ToCharArray() );
			string[] s3 = s2[1].Split( ";".ToCharArray() );
			if( s3.Length == 1 )
				txt_skill1.text = s2[ 0 ] + ":" + s3[0];
			else
				txt_skill1.text = s2[ 0 ] + ":" + s3[0];
            s2 = s1[1].Split("=".ToCharArray());
            s3 = s2[1].Split(";".ToCharArray());
            if (s3.Length == 1)
            	txt_skill2.text = s2[ 0 ] + ":" + s3[0];
            else
            	txt_skill2.text = s2[ 0 ] + ":" + s3[0];
		}
	}

}
