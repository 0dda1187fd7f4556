/*
 * Hides its own game object when Escape is pressed, through a virtual Close that subclasses may
 * override.
 */
using UnityEngine;

public class PopEscapeKey : MonoBehaviour {

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }
    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
