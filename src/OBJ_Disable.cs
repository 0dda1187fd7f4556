/*
 * Deactivates every object in obj_list when enabled, immediately when time is zero or less, else
 * after time seconds; any pending delayed call is cancelled first.
 */
using UnityEngine;

public class OBJ_Disable : MonoBehaviour
{
    public float				time; 
    public GameObject[]			obj_list;

    void OnEnable()
    {
        if(time > 0)
        {
            CancelInvoke("CoRun");
            Invoke("CoRun", time);
        }
        else
            Run (false);
    }

    void CoRun()
    {
        Run (false);
    }

    public void Run(bool bEn)
    {
        for(int i=0; i<obj_list.Length; i++)
        {
            obj_list[i].SetActive(bEn);
        }
    }
}
