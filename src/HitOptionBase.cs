/*
 * Base component for an on-hit effect: each subclass tags its type and handles a hit on cUnit
 * dealt by cAttacker.
 */
using UnityEngine;

public abstract class HitOptionBase : MonoBehaviour
{
	public GameType.E_HitOption type { get; set; }

	public abstract void Hited(BaseUnit cUnit, BaseUnit cAttacker);
}
