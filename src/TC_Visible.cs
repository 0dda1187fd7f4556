/*
 * On enable, first sets every listed object to the opposite of isEnable, then sets them to
 * isEnable after time seconds, or at once when time is zero or less.
 */
using UnityEngine;

public class TC_Visible : MonoBehaviour
{
    public float				time = 0; 
    public GameObject[]			obj_list;
	public bool					isEnable = true;

    void OnEnable()
    {
		for(int i=0; i<obj_list.Length; i++)
		{
			obj_list[i].SetActive(!isEnable);
		}

        if(time > 0)
        {
			Invoke("Run", time);
        }
        else
			Run ();
    }

    void Run()
    {
		for(int i=0; i<obj_list.Length; i++)
		{
			obj_list[i].SetActive(isEnable);
		}
    }
}
