using UnityEngine;

/// <summary>
/// Base of the two camps, UnitCamp (hero and companions) and MonCamp (monsters): the tables, the
/// scene's GameManager, and the calls that the game and the units make on either camp.
/// </summary>
public class BaseCamp : MonoBehaviour {
	// Initialised with the component, because the subclasses read gd already in Awake.
	protected GameData gd = GameData.GetInstance();
	protected PersistData pd = PersistData.GetInstance();

	// Set in the scene, like the unitCamp and monCamp fields of GameManager that point back here.
	public GameManager gm;

	public GameType.E_CampType campType { get; set; }

	public virtual void PlayGame() {
	}

	public virtual void StopGame() {
	}

	/// <summary>
	/// Fills cUnit.unitData with the camp's stats for that unit and returns it.
	/// </summary>
	public virtual UnitData MakeUnitData(BaseUnit cUnit) {
		return cUnit.unitData;
	}

	public virtual GameObject CreateUnit(string uid, GameType.E_UnitType type) {
		return null;
	}

	/// <summary>
	/// Called by a unit of this camp when it dies.
	/// </summary>
	public virtual void UnitDead(GameObject unit) {
	}

	/// <summary>
	/// Called on the camp of a unit that is hit. Only the monster camp counts hit combos.
	/// </summary>
	public virtual void CheckHitCombo() {
	}
}
