// Stand-in for 2D Toolkit's tk2dCamera (not tk2d's code): holds its zoom factor only.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
}
