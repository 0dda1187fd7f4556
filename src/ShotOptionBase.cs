/*
 * Base component for shot options such as ShotOptionSlide, holding the BaseUnit they act on.
 */
using UnityEngine;

public class ShotOptionBase : MonoBehaviour
{
	public BaseUnit cUnit { get; set; }
}
