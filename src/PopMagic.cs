/*
 * Shows the current magic from gd.magicDBList[pd.curMagicType] and the change cost from global
 * entry 23. OnClickChange checks the stone balance and opens the confirmation popup.
 * OkChangeResult then draws a new magic weighted by Rarity, forced to differ from the current one,
 * charges the cost and plays an effect. The cost field is set by SetData through OnEnable, so it
 * must run before OnClickChange reads it.
 */
using UnityEngine;

public class PopMagic : PopBase {

    
    public UISprite spr_icon;
    public UILabel txt_name;
    public UILabel txt_desc;

    public UISprite spr_costIcon;
    public UISprite spr_costConfirmIcon;
    public UILabel txt_cost;
    public UILabel txt_confirm_cost;

    public GameObject popChangeMagic;
    public GameObject prefab_changeEff;
    public AudioClip snd_buy;

    private int cost;
    private PersistData pd = PersistData.GetInstance();
    private GameData gd = GameData.GetInstance();

    void OnEnable()
    {
        Make();
        main.CheckDialogSystem("마법");
    }

    void OnDisable()
    {
        popChangeMagic.SetActive(false);
    }

    public override void Make()
    {
        SetData();
    }

    void SetData()
    {
        cost = (int)gd.globalDBList[23];

        MagicDB db = gd.magicDBList[pd.curMagicType];

        if (db != null)
        {
            spr_icon.spriteName = db.MagicId;
            gd.SetLabelLanguage(txt_name, db.Name, false);
            gd.SetLabelLanguage(txt_desc, db.Desc, false);
        }

        if (spr_costIcon != null)
        {
            spr_costIcon.spriteName = "anotherstone";
        }
        if (spr_costConfirmIcon != null)
        {
            spr_costConfirmIcon.spriteName = "anotherstone";
        }
        txt_cost.text = cost.ToString();
        txt_confirm_cost.text = cost.ToString();
    }

    void ChangeEffect()
    {
        if( prefab_changeEff == null)
        {
            return;
        }
        
        // The effect is parented to this popup at twice its scale and destroyed after 2 seconds
        // regardless of animation length.
        GameObject obj = (GameObject) Instantiate(prefab_changeEff);
        obj.transform.parent = transform;
        obj.transform.localScale = Vector3.one * 2.0f;
        obj.transform.localPosition = Vector3.zero;

        for (int i = 0; i < obj.transform.childCount; i++)
        {
            tk2dSpriteAnimator animator = obj.transform.GetChild(i).GetComponent<tk2dSpriteAnimator>();
            if (animator != null)
            {
                // Each animated child hides itself when its clip ends, so short clips vanish
                // before the object is destroyed.
                animator.AnimationCompleted = EffectAnimationCompleted;
                animator.Play();
            }
        }

        Destroy( obj ,2.0f);
    }

    void EffectAnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
    {
        anm.gameObject.SetActive(false);
    }

    public void OnClickChange()
    {
        if( pd.awStone < cost )
        {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_LACK_AWSTONE"),1.0f,0f);
            return;
        }
        
		main.SetPopSubState(GameType.E_PopupSubState.POP_SUB);
        popChangeMagic.SetActive(true);
    }

    public void OkChangeResult()
    {
        main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
        if (snd_buy != null)
        {
            NGUITools.PlaySound(snd_buy, pd.sfxVolume);
        }

        // Weighted draw: a random number below the total rarity lands in the first entry whose
        // running sum exceeds it. With rarities 10, 30 and 60, a roll of 25 passes 10 but not 40,
        // so index 1 is picked. If no entry is reached, type stays 0.
        int totalRarity = 0;
        for (int i = 0; i < gd.magicDBList.Count; i++)
        {
            totalRarity = totalRarity + gd.magicDBList[i].Rarity;
        }
        int type = 0;
        int rand = Random.Range(0, totalRarity);
        int temp = 0;
        for (int i = 0; i < gd.magicDBList.Count; i++)
        {
            MagicDB db = gd.magicDBList[i];
            temp = temp + db.Rarity;
            if (rand < temp)
            {
                type = i;
                break;
            }
        }

        // Drawing the current magic moves to the next index with wrap-around, so with three
        // entries a repeat of index 2 becomes 0; this shifts odds toward the entry after the
        // current one.
        if (type == pd.curMagicType )
        {
            type = (type + 1) % gd.magicDBList.Count;
        }

        pd.SetMagicType(type);

        SetData();

        // Stones are checked only in OnClickChange, not here, before the cost is deducted.
        pd.AddAwStone(-cost);
        ChangeEffect();
        
        main.SetTopData();
    }

    public void Close()
    {
        main.SetPopSubState(GameType.E_PopupSubState.POP_NONE);
    }
}
