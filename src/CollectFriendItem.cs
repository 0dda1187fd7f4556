/*
 * Collection slot for friends that plays the slot sound on click and opens the friend info for the
 * stored id, skipping the info when the slot is empty.
 */
using UnityEngine;

public class CollectFriendItem : CollectItem
{
    public PopCollection cParent;
    PersistData pd = PersistData.GetInstance();

    public void OnClick()
    {
        if (cParent.snd_slot != null)
        {
            NGUITools.PlaySound(cParent.snd_slot, pd.sfxVolume);
        }

        if(collectId != null)
        {
            cParent.OpenFriendInfo(collectId);
        }
    }
}
