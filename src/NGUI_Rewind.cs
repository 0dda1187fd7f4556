/*
 * Plays forward each listed UITweener whose own object is active whenever this object is enabled.
 * On disable it rewinds all of them, optionally snapping each tween's transform to zero position
 * or unit scale, so the next enable starts from the same state.
 */
using UnityEngine;

public class NGUI_Rewind : MonoBehaviour
{
    public UITweener[] tweenList;

    public bool isResetZeroPos = false;
    public bool isResetOneScale = false;

    void OnEnable()
    {
        for (int i = 0; i < tweenList.Length; i++)
            if (tweenList[i].gameObject.activeSelf)
                tweenList[i].PlayForward();
    }

    void OnDisable()
    {
        for (int i = 0; i < tweenList.Length; i++)
        {
            tweenList[i].ResetToBeginning();

            if (isResetZeroPos)
                tweenList[i].transform.localPosition = Vector3.zero;
            if (isResetOneScale)
                tweenList[i].transform.localScale = Vector3.one;
        }
    }

    public void OnFinish() { gameObject.SetActive(false); }
}
