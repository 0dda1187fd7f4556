/*
 * Editor context-menu tool that gives newFont to every UILabel under parent, inactive ones
 * included, skips labels already using excludeFont, and logs both counts.
 */
using UnityEngine;

public class FontChange : MonoBehaviour {
	
	#region common
	
	public Font newFont;
	public Font excludeFont;

	public Transform parent;
	#endregion
	
	#region unity api
	
	[ContextMenu("Replace Font")]
	public void ReplaceFont()
	{
		if(null == newFont) return;

		int change = 0;
		int exCnt = 0;

		UILabel[] labels = parent.GetComponentsInChildren<UILabel>(true);
		for(int i=0; i<labels.Length; ++i)
		{
			// If excludeFont is null, labels with no trueTypeFont match it and are counted as
			// excluded.
			if(labels[i].trueTypeFont != excludeFont)
			{
				labels[i].trueTypeFont = newFont;
				++change;
			}
			else exCnt++;
		}

		Debug.Log("Excluded " + exCnt + "fonts");
		Debug.Log("Replaced " + change + "fonts");
	}
	#endregion
}
