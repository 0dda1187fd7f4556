/*
 * Plays the unit's fall clip and stores a defense-rate value on it as a stun debuff, clearing both
 * the value and the debuff when the timer ends. The optional sound plays once at the start.
 */
using UnityEngine;

public class HitBufStun : HitBuf {
	PersistData pd = PersistData.GetInstance();

	public AudioClip snd_duration;

	public void Run(BaseUnit unit, float time, int _defenseRate, string attackerType){		
		cUnit = unit;
		cUnit.AniPlay(cUnit.clip_name_fall);
		cUnit.debufStunValue = _defenseRate;	
		cUnit.SetDebuf(GameType.E_BufState.STUN, gameObject);
		remainUITime = time;
	
		CancelInvoke("CoFinish");
		Invoke("CoFinish", time);

		if(snd_duration != null){
			NGUITools.PlaySound(snd_duration, pd.sfxVolume);
		}
	}
	
	private void CoPlaySound(){
		NGUITools.PlaySound(snd_duration, pd.sfxVolume);		
	}

	private void CoFinish(){
		cUnit.debufStunValue = 0f;
		cUnit.SetDebuf(GameType.E_BufState.STUN, null);
		Finish();
	}
}
