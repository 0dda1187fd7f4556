/*
 * Fades a pooled blood sprite from opaque white to transparent over flyingTime, then returns its
 * GameObject to the GameManager pool.
 */
using UnityEngine;
using DG.Tweening;

public class Blood : MonoBehaviour
{
    public tk2dSprite spr_blood;

    private GameManager gm;
    public float flyingTime = 0.5f;

    void Start()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void Show()
    {
        // Reset to opaque on every Show, because a reused pooled object keeps the alpha 0 left by
        // its last fade.
        spr_blood.color = Color.white;

        DOTween.ToAlpha(() => spr_blood.color, (x) => spr_blood.color = x, 0f, flyingTime).OnComplete(OnComplete);
    }

    private void OnComplete()
    {
        Clear();
    }

    public void Clear()
    {
        gm.pool.Free(this.gameObject);
    }
}
