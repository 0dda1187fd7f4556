/*
 * Turns on every tweener in tw_list each time this object is enabled, at once when time is zero or
 * less, otherwise after time seconds.
 */
using UnityEngine;

public class TC_Enable : MonoBehaviour
{
    public float				time; 
    public UITweener[]			tw_list;

    void OnEnable()
    {
        if(time > 0)
        {
            Invoke("CoRun", time);
        }
        else
            Run (true);
    }

    void CoRun()
    {
        Run (true);
    }

    public void Run(bool bEn)
    {
        for(int i=0; i<tw_list.Length; i++)
        {
            tw_list[i].enabled = bEn;
        }
    }
}
