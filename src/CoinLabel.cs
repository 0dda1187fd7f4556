/*
 * Floating number label taken from the pool. SetData sets its text and colour. Show moves it up by
 * dstY over flyingTime, optionally grows it from half scale, and frees it back to the pool when
 * the move ends.
 */
using UnityEngine;
using DG.Tweening;

public class CoinLabel : MonoBehaviour
{
    public float flyingTime = 0.5f;
    public float dstY = 0.5f;
    public tk2dTextMesh txt_num;
    public bool isAnimation;

    private GameManager gm;

	void Start () {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

    public void Show()
    {
        Vector3 dst = transform.position;
        dst.y += dstY;
        transform.DOMove(dst, flyingTime).OnComplete(OnComplete);

        if (isAnimation)
        {
            Vector3 baseScale = transform.localScale;
            // Halves x and y but keeps z, so the DOScale below grows it back to its starting size;
            // a 2x2 label starts at 1x1.
            transform.localScale = new Vector3(baseScale.x / 2f, baseScale.y / 2f, baseScale.z);
            transform.DOScale(baseScale, flyingTime);
        }
    }

    public void SetData(int n, Color cc)
    {
        txt_num.text = n.ToString();
        txt_num.color = cc;
    }

    private void OnComplete()
    {
        gm.pool.Free(this.gameObject);
    }
}
