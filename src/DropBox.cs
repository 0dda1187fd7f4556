/*
 * Reward box. SetData hides it, reads its grade from the box info table, sets its icon and, after
 * a delay, OnTween shows it and jumps it to a random spot near the hero's ground height. On
 * landing it plays grade-indexed sound and effects, schedules a summon effect for grades above 1,
 * and schedules Clear after clearTime. A click or that timer adds it to the box inventory if there
 * is room and frees it to the pool.
 */
using UnityEngine;
using DG.Tweening;

public class DropBox : MonoBehaviour
{
    public GameType.E_DropType itemType;

    bool bCompleted = false;
    public float flyingTime = 1f;
    public float clearTime = 3f;
    public float rand_y = 1.0f;
    public GameObject[] startEffList;
    public GameObject finishEff;
    public GameObject[] summon_effList;
    public float summon_eff_delay = 0.5f;
    public tk2dSprite spr_icon;

    GameData gd = GameData.GetInstance();
    PersistData pd = PersistData.GetInstance();
    private GameManager gm;
    private int grade;
    public BoxData boxData;
    public AudioClip[] snd_dropList;
    public AudioClip[] snd_obtainList;

    void OnEnable()
    {
        // Reset on each enable because pooled boxes are reused; summon effects stay hidden until
        // CoSummonEffect.
        bCompleted = false;
        for (int i = 0; i < summon_effList.Length; ++i)
        {
            summon_effList[i].SetActive(false);
        }
	}

    public void SetData(BoxData data, GameManager gameManager, float delay)
    {
        // Hidden until OnTween runs, so the box does not appear before its delay.
        gameObject.SetActive(false);

        gm = gameManager;
        boxData = data;
        BoxInfoDB infoDB = gd.boxInfoDBDic[data.Detail.rewardID];
        grade = infoDB.Grade;
        SetIcon();
        Invoke("OnTween", delay);
    }

    void SetIcon()
    {
        spr_icon.SetSprite(RewardMgr.Instance.GetUIBoxSpriteName(boxData.Detail.rewardID));
    }

    void OnTween()
    {
        gameObject.SetActive(true);

        // The local shadows the field: jump height is between half and all of rand_y.
        float rand_y = Random.Range(this.rand_y / 2f, this.rand_y);

        float rand_x = Random.Range(-1.5f, 1.5f);
        float rand_move = Random.Range(-0.2f, 0.2f);
        Vector3 dst = transform.position;
        dst.x += rand_x;
        // Lands near the hero's ground height, with the same small random offset added to y and z.
        dst.y = gm.cHero.groundPosY + rand_move;
        dst.z += rand_move;
        transform.DOJump(dst, rand_y, 1, flyingTime).OnComplete(OnCompleteDrop);
    }

    public void OnCompleteDrop()
    {
        if (snd_dropList.Length > 0)
        {
            // Sound, effect and summon arrays are indexed by grade - 1, so grade 1 uses element 0
            // and each non-empty array needs one entry per grade.
            NGUITools.PlaySound(snd_dropList[grade - 1], pd.sfxVolume);
        }

        if (startEffList.Length > 0)
        {
            PlayEffect(startEffList[grade - 1]);
        }

        if (grade > 1)
        {
            Invoke("CoSummonEffect", summon_eff_delay);
        }

        Invoke("Clear", clearTime);
    }

    void CoSummonEffect()
    {
        if (pd.isAloneMode) return;
        if (summon_effList.Length > 0)
        {
            summon_effList[grade - 1].SetActive(true);
        }
    }

    public void PlayEffect(GameObject prefab)
    {
        if (prefab == null) return;

        if (pd.isAloneMode) return;

        GameObject srcObj = prefab;
        int numChildEff = srcObj.transform.childCount;
        for (int i = 0; i < numChildEff; ++i)
        {
            Transform childEff = srcObj.transform.GetChild(i);
            if (childEff != null)
            {
                // Each child of the effect prefab is cloned on its own under the acting layer;
                // clones with an animator destroy themselves when their clip finishes.
                GameObject obj = (GameObject)Instantiate(childEff.gameObject);
                obj.transform.parent = gm.actingLayer.transform;
                Vector3 pos = base.transform.position;
                pos.z = base.transform.position.z - 0.01f;
                obj.transform.localPosition = pos;
                obj.transform.localScale = srcObj.transform.localScale;
                obj.SetActive(true);

                tk2dSpriteAnimator animator = obj.GetComponent<tk2dSpriteAnimator>();
                if (animator != null)
                {
                    animator.AnimationCompleted = MotionAnimationCompleted;
                    animator.Play();
                }
            }
        }
    }

    private void MotionAnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
    {
        Destroy(anm.gameObject);
    }

    public void OnClick()
    {
        // With a full inventory the click only shows a message and leaves the box for the timer.
        if (pd.obtainedBoxList.Count < pd.openBoxInvenNum)
        {
            Clear();
        }
        else
        {
            gm.um.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_BOX_INVEN"), 1f, 0f);
        }
    }

    public void Clear()
    {
        if (bCompleted == false)
        {
            if (snd_obtainList.Length > 0)
            {
                NGUITools.PlaySound(snd_obtainList[grade - 1], pd.sfxVolume);    
            }

            bCompleted = true;
            // bCompleted and CancelInvoke keep the click path and the timer path from both
            // collecting the box.
            CancelInvoke("Clear");

            PlayEffect(finishEff);

            // If the timer fires while the inventory is full, the box is freed without being
            // added.
            if (pd.obtainedBoxList.Count < pd.openBoxInvenNum)
            {
                pd.AddBoxItem(boxData, true);
                gm.um.SetBox();
            }
            else
            {
                gm.um.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_BOX_INVEN"), 1f, 0f);
            }

            gm.pool.Free(this.gameObject);
        }
    }
}
