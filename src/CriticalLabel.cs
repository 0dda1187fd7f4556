/*
 * Shifts a label up by dstY once when it starts, with no tween, and destroys its GameObject after
 * flyingTime seconds.
 */
using UnityEngine;

public class CriticalLabel : MonoBehaviour
{
    public float flyingTime = 0.5f;
    public float dstY = 0.5f;
    public bool isAnimation;

    void Start()
    {
        Vector3 pos = transform.position;
        pos.y += dstY;
        transform.position = pos;

        Invoke("OnComplete", flyingTime);
    }

    private void OnComplete()
    {
        Destroy(this.gameObject);
    }
}
