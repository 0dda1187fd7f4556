/*
 * Currency drop that SetData hides and, after a delay, jumps to near the hero's ground height with
 * a sound. In NORMAL stage mode it then flies at once toward the upper left of the camera view,
 * shrinking and spawning a floating amount label. In other modes it waits for a click or
 * clearTime. Clear credits num to the matching PersistData currency, refreshes the money UI and
 * frees the object to the pool.
 */
using UnityEngine;
using DG.Tweening;

public class DropItem : MonoBehaviour {
    public tk2dSpriteAnimator animator;
    public GameType.E_DropType itemType;
    private GameManager gm;
    bool bCompleted = false;
    bool bSkying = false;
    public float flyingTime = 0.3f;
    public float clearTime = 3f;
    public float rand_y = 1.0f;
    public AudioClip snd_drop;
    public AudioClip snd_sky;
    private int num;
    private PersistData pd = PersistData.GetInstance();
    private GameData gd = GameData.GetInstance();


    /// <summary>
    /// Pooled items keep their flags between uses, so SetData must reset them before each reuse.
    /// </summary>
    private void Init()
    {
        bCompleted = false;
        bSkying = false;
    }

    public void SetData(int n, GameManager gameManager, float delay)
    {
        Init();
        gm = gameManager;
        num = n;
        gameObject.SetActive(false);
        Invoke("OnTween", delay);
    }

    void OnTween()
    {
        gameObject.SetActive(true);

        if (animator != null)
        {
            animator.Play();
        }

        // Jump height is a random value between half and all of rand_y.
        float rand_y = Random.Range(this.rand_y/2f, this.rand_y);

        float rand_x = Random.Range(-1.5f, 1.5f);
        float rand_move = Random.Range(-0.2f,0.2f);
        Vector3 dst = transform.position;
        dst.x += rand_x;
        dst.y = gm.cHero.groundPosY + rand_move;
        dst.z += rand_move;

        if (snd_drop != null)
        {
            NGUITools.PlaySound(snd_drop, pd.sfxVolume);
        }
        transform.DOJump(dst, rand_y, 1, flyingTime).OnComplete(OnCompleteDrop);
    }

    public void OnCompleteDrop()
    {
        if (gd.stageMode == GameType.E_StageMode.NORMAL)
        {
            ObtainSky();
        }
        else
        {
            Invoke("Clear", clearTime);
        }
    }

    public void ObtainSky()
    {
        // bSkying stops a second click or call from restarting the flight and spawning another
        // label.
        if(bSkying)
            return;

        if (animator != null)
        {
            animator.StopAndResetFrame();
        }

        Vector3 dst = transform.position;
        // Target is 1.5 units left of the camera's x at height 3, wherever the item landed.
        dst.x = gm.tkCamera.transform.position.x - 1.5f;
        dst.y = 3f;
        float time = Random.Range(0.3f, 0.5f);
        // The item is collected in OnCompleteObtain when the move ends; the scale tween runs for
        // the same time.
        transform.DOMove(dst, time).OnComplete(OnCompleteObtain);
        transform.DOScale(0.5f, time);
        bSkying = true;

        if (snd_sky != null)
        {
            NGUITools.PlaySound(snd_sky, pd.sfxVolume);
        }

        // The label shows num. Items created with 0, like all but the first from
        // DropArtifactBox.CreateItem, show no label.
        CreateCoinNum(num);
    }

    private void OnCompleteObtain()
    {
        Clear();        
    }

    public void OnClick()
    {
        ObtainSky();
    }

    public void Clear()
    {
        if (bCompleted == false)
        {
            bCompleted = true;
            // bCompleted plus cancelling the pending timer make sure the amount is credited at
            // most once per use.
            CancelInvoke("Clear");

            // Only positive amounts are credited. Other item types credit nothing but still
            // refresh the UI and free the object.
            if (itemType == GameType.E_DropType.GOLD)
            {
                if (num > 0)
                {
                    pd.AddGold(num);
                }
            }
            else if (itemType == GameType.E_DropType.STONE)
            {
                if (num > 0)
                {
                    pd.AddStone(num);
                }
            }
            else if (itemType == GameType.E_DropType.KEY)
            {
                if (num > 0)
                {
                    pd.AddKey(num);
                }
            }
            else if (itemType == GameType.E_DropType.AW_STONE)
            {
                if (num > 0)
                {
                    pd.AddAwStone(num);
                }
            }
            else if (itemType == GameType.E_DropType.ETHER)
            {
                if (num > 0)
                {
                    pd.AddEther(num);
                }
            }
            else if (itemType == GameType.E_DropType.TICKET)
            {
                if (num > 0)
                {
                    pd.AddTicket(num);
                }
            }

            gm.um.SetUIMoney();

            gm.pool.Free(this.gameObject);
        }
    }

    void CreateCoinNum(int n)
    {
        if (pd.isAloneMode) return;
        if (n == 0) return;

        string itemName = "CoinLabel";

        GameObject obj = gm.pool.Load(itemName);
        if (obj == null)
        {
            obj = Rsc.Instance(itemName);
            obj.name = itemName;
        }
        if (obj != null)
        {
            // The label is placed 0.5 lower in z than the item.
            Vector3 pos = base.transform.position;
            pos.z = base.transform.position.z - 0.5f;

            obj.transform.parent = gm.actingLayer.transform;
            obj.transform.position = pos;

            CoinLabel coin = obj.transform.GetComponent<CoinLabel>();
            coin.SetData(n, Color.yellow);
            coin.Show();
        }
    }
}
