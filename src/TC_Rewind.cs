/*
 * On each enable, restarts every tweener in tw_list from its beginning and plays it forward.
 */
using UnityEngine;

public class TC_Rewind : MonoBehaviour
{
    public UITweener[]			tw_list;

    void OnEnable()
    {
        for(int i=0; i<tw_list.Length; i++)
        {
            tw_list[i].ResetToBeginning();
            tw_list[i].PlayForward();
        }
    }
}
