// Stand-in for 2D Toolkit's tk2dTextMesh (not tk2d's code): holds its text and colours; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Color color2 = Color.white;
}
