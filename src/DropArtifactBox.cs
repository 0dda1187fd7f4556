/*
 * Artifact chest. SetData stores the GameManager, rolls an artifact type by weighted random over
 * the artifact table, restores the colour and plays idle. OnClick either calls gm.OkArtifactResult
 * or opens the artifact popup. When Open's "play" clip completes, the sprite fades for two seconds
 * and the box returns to the pool. CreateItem spawns pooled drop items at the box.
 */
using UnityEngine;
using DG.Tweening;

public class DropArtifactBox : MonoBehaviour
{
    public tk2dSpriteAnimator animator;

    private GameManager gm;
    private bool bOpened;
    private GameData gd = GameData.GetInstance();
    private PersistData pd = PersistData.GetInstance();

    public GameType.E_ArtifactType artiType { set; get; }
    public bool isLock { set; get; }

    void Awake()
    {
        if (animator != null)
        {
            // Registered once in Awake; AnimationCompleted filters on the clip name, so only the
            // "play" clip starts the fade.
            animator.AnimationCompleted = AnimationCompleted;
        }
    }

    /// <summary>
    /// Weighted pick using Rate when isIncludingAd is true, else NoAdRate. A roll in [0, total)
    /// selects the first entry whose running sum exceeds it: weights 5,3,2 and roll 6 give index 1.
    /// The index is cast straight to E_ArtifactType, so list order must match the enum. If all
    /// weights are 0, the roll is 0 and index stays 0.
    /// </summary>
    GameType.E_ArtifactType GetRandomArtifactType(bool isIncludingAd)
    {
        if (isIncludingAd)
        {
            int totalRate = 0;
            for (int i = 0; i < gd.artifactDBList.Count; ++i)
            {
                totalRate = totalRate + gd.artifactDBList[i].Rate;
            }

            int index = 0;
            int randRate = Random.Range(0, totalRate);
            int rate = 0;
            for (int i = 0; i < gd.artifactDBList.Count; ++i)
            {
                ArtifactDB artiDB = gd.artifactDBList[i];
                rate = rate + artiDB.Rate;
                if (randRate < rate)
                {
                    index = i;
                    break;
                }
            }

            return (GameType.E_ArtifactType)index;
        }
        else
        {
            int totalRate = 0;
            for (int i = 0; i < gd.artifactDBList.Count; ++i)
            {
                totalRate = totalRate + gd.artifactDBList[i].NoAdRate;
            }

            int index = 0;
            int randRate = Random.Range(0, totalRate);
            int rate = 0;
            for (int i = 0; i < gd.artifactDBList.Count; ++i)
            {
                ArtifactDB artiDB = gd.artifactDBList[i];
                rate = rate + artiDB.NoAdRate;
                if (randRate < rate)
                {
                    index = i;
                    break;
                }
            }

            return (GameType.E_ArtifactType)index;
        }
    }


    public void SetData( GameManager gameManager, bool isAd)
    {
        gm = gameManager;

        artiType = GetRandomArtifactType(isAd);
        InitColor();

        animator.Play("idle");
        bOpened = false;
    }

    private void InitColor()
    {
        // Restores full opacity, since the fade after opening leaves a reused pooled box
        // transparent.
        animator.Sprite.color = Color.white;
    }

    public void OnClick()
    {
        if (isLock) return;

        // This tutorial step runs before the pause, death and opened checks, so it fires even when
        // the box does not open.
        if (pd.curStageNo == 2 && gm.um.tutorSystem.gameObject.activeSelf && pd.speechClearList.ContainsKey("tutor_box") == false)
        {
            gm.um.tutorSystem.ClickEvent();
        }

        if (gm.isPause) return;
        if (gm.cHero.isDead) return;
        if (bOpened) return; 

        // Any type not listed here opens the popup, passing the type as an int.
        if (artiType == GameType.E_ArtifactType.NO_ARTIFACT
           || artiType == GameType.E_ArtifactType.STAT_UP
           || artiType == GameType.E_ArtifactType.LIGHTING
           || artiType == GameType.E_ArtifactType.METEOR
           || artiType == GameType.E_ArtifactType.GOLD
           || artiType == GameType.E_ArtifactType.STONE
           || artiType == GameType.E_ArtifactType.ETHER)
        {
            gm.OkArtifactResult();
        }
        else
        {
            gm.um.cPopArtifact.SetData((int)artiType);
            gm.um.cPopArtifact.gameObject.SetActive(true);  
        }        
    }

    public void Open()
    {
        if (animator != null)
        {
            animator.Play("play");
        }

        bOpened = true;
    }

    public void AnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
    {
        if (clip.name == "play")
        {
            float fadeTime = 2f;
            DOTween.ToAlpha(() => animator.Sprite.color, (x) => animator.Sprite.color = x, 0f, fadeTime);
            Invoke("Clear", fadeTime);                
        }
    }

    public void CreateItem(int itemNum, GameType.E_DropType type)
    {
        string itemName = type.ToString();

        Vector3 pos = this.transform.position;
        pos.z -= 0.1f;
        Vector3 scale = Vector3.one;
        if (type == GameType.E_DropType.GOLD) scale = Vector3.one * 0.7f;

        // At most 10 objects are spawned. With itemNum 25, ten items fly out, but only the first
        // carries 25 and the rest carry 0.
        int max = Mathf.Min(itemNum, 10);
        for (int i = 0; i < max; ++i)
        {
            GameObject obj = gm.pool.Load(itemName);
            if (obj == null)
            {
                // Creates a fresh instance when the pool returns none, named after the drop type.
                obj = Rsc.Instance(itemName);
                obj.name = itemName;
            }
            if (obj != null)
            {
                obj.transform.parent = gm.rewardLayer.transform;
                obj.transform.position = pos;
                obj.transform.localScale = scale;

                DropItem dropItem = obj.GetComponent<DropItem>();
                if (i == 0) dropItem.SetData(itemNum, gm, 0);
                else dropItem.SetData(0, gm, 0);
            }
        }
    }

    public void Clear()
    {
        gm.pool.Free(this.gameObject);
    }
}
