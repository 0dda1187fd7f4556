// Stand-in for 2D Toolkit's sprites (not tk2d's code): tk2dBaseSprite, tk2dSprite, tk2dClippedSprite,
// tk2dSpriteDefinition and tk2dSpriteCollectionData. Sprites hold their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name = "";

	// No art is shipped: every sprite is one blank unit square.
	public Bounds GetBounds() { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); }
}

public class tk2dSpriteCollectionData : Object
{
	// No collection asset exists, so all collections share one table of sprite names; a name gets its id on first use.
	static readonly List<string> names = new List<string>();

	internal static int IdOf(string spriteName)
	{
		spriteName = spriteName ?? "";
		int id = names.IndexOf(spriteName);
		if (id < 0) { id = names.Count; names.Add(spriteName); }
		return id;
	}

	internal static string NameOf(int id) { return id >= 0 && id < names.Count ? names[id] : ""; }
}

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int SortingOrder;
	public tk2dSpriteCollectionData Collection;
	public int spriteId;

	public void SetSprite(int newSpriteId) { spriteId = newSpriteId; }
	public void SetSprite(string spriteName) { spriteId = tk2dSpriteCollectionData.IdOf(spriteName); }

	public tk2dSpriteDefinition CurrentSprite { get { return new tk2dSpriteDefinition { name = tk2dSpriteCollectionData.NameOf(spriteId) }; } }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}
