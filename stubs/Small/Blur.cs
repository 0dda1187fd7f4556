// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.Blur (not Unity's code): an image effect the
// game only switches on and off; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Blur : MonoBehaviour
	{
	}
}
