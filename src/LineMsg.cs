/*
 * Shows a one-line message that drifts upward and fades out. SetMsg resets position, alpha and any
 * running fade, then activates the object; Update raises it a fixed step per frame, starts a 0.3 s
 * alpha fade 40 units above the start and deactivates it 50 units above.
 */
using UnityEngine;
using DG.Tweening;

public class LineMsg : MonoBehaviour {

	public UISprite spr_bg;
	public UILabel txt_msg;


    private float dy;

    private Tweener tweener1;
    private Tweener tweener2;

    //최초 알림 시작해주기
    private bool bStart;
    private float startY;
    private bool bFade;
    private float time = 1.0f;

    public bool IsShowing()
    {
        return bStart;
    }

    void Update()
    {
        if (!bFade && startY >= dy + 40.0f) {
            bFade = true;
            CoFade();
        }

        if (bStart) {
            if (startY >= dy + 50.0f) {
                bStart = false;
                gameObject.SetActive(false);
            }
            else {
                // The step is 0.5 / time per frame, so with t = 1 the message starts fading after
                // 80 frames and disappears after 100; a larger t gives a slower climb.
                startY += 0.5f / time;
                Vector3 pos = transform.localPosition;
                pos.y = startY;
                transform.localPosition = pos;
            }
        }
    }

	public void SetMsg (string msg, float t=1.0f, float y=0) {
        bFade = false;

        bStart = true;
        startY = y;
        Vector3 pos = transform.localPosition;
        pos.y = startY;
        transform.localPosition = pos;

        time = t;

        LangMgr.Instance.SetUILabelFont(txt_msg);
        txt_msg.text = msg;
        dy = y;

        SetFade();
        gameObject.SetActive(true);
    }

    void SetFade()
    {
        //BG
        Color cc = spr_bg.color;
        cc.a = 1f;
        spr_bg.color = cc;

        //MSG
        cc = txt_msg.color;
        cc.a = 1f;
        txt_msg.color = cc;

        // Killing the old tweens stops a fade from a previous message from pulling the fresh alpha
        // back toward zero.
        tweener1.Kill();
        tweener2.Kill();
    }

    void CoFade()
    {
        // This local duration shadows the time field, so the fade length does not follow the t
        // passed to SetMsg.
        float time = 0.3f;
        tweener1 = DOTween.ToAlpha(() => {
            return spr_bg.color;
        }, x => {
            spr_bg.color = x;
        }, 0.0f, time);

        tweener2 = DOTween.ToAlpha(() => {
            return txt_msg.color;
        }, x => {
            txt_msg.color = x;
        }, 0.0f, time);
    }
}
