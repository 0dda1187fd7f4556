/*
 * Runs a tappable NPC that travels with the camera and drops rewards when hit. SetData must be
 * called after spawning to fill gGDB, hp and the touch counts from GameData. Update moves the unit
 * while its "move" clip plays and removes it after 10 seconds of movement. Each OnClick plays the
 * "fall" clip and a hit effect, and every maxTouchCount-th click is a hit that rolls drops and
 * lowers hp. When "fall" ends, the unit either resumes moving or is destroyed once hp has reached
 * zero.
 */
using UnityEngine;

public class NpcUnit : MonoBehaviour {

	#region property
	public GameManager gm { get; set; }
    public tk2dSpriteAnimator animator { get; set; }
    public bool isLock { get; set; }
	#endregion

    #region vars
    public GameObject prefab_hitEff;
	
	public AudioClip snd_hited;
    #endregion

    #region vars  private
    GameData gd = GameData.GetInstance();
    PersistData pd = PersistData.GetInstance();

    bool isDead = false;
    
	public Transform pos_center;

    float moveSpeed = 0.5f;
	/// <summary>
	/// Start copies this into localScale.x. At -1 the unit faces and moves left; at 1 it faces and
	/// moves right.
	/// </summary>
	public float direction = -1;

    GoldGoblinDB gGDB;
    int hp = 0;

    int maxTouchCount = 0;
    int curTouchCount = 0;

    int goldByStage = 0;

    /// <summary>
    /// Offset from the camera's x position, changed each frame in Move.
    /// </summary>
    float distance = 0;

    /// <summary>
    /// Grows only while "move" plays, so time spent falling does not count toward the 10-second
    /// lifetime.
    /// </summary>
    float generatedTime = 0f;
    #endregion

    #region start & update
    /// <summary>
    /// Runs during instantiation, so gm is already set when SetData later calls gm.GetGoldByStage.
    /// </summary>
    void Awake ()
    {
        Init();
        InitAnimator();
    }

	void Start () {
        animator.Play("move");

        Vector3 scale = Vector3.one;
        scale.x = direction;
        transform.localScale = scale;
        generatedTime = 0;
    }

    void Init()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

    }

    void InitAnimator()
    {
        animator = GetComponentInChildren<tk2dSpriteAnimator>();

        if (animator != null)
        {
            animator.AnimationCompleted = AnimationCompleted;
            // "fall" plays once so that AnimationCompleted fires. "move" loops and never
            // completes.
            animator.GetClipByName("fall").wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
            animator.GetClipByName("move").wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
        }
    }

    void Update () {
        if(gm.isPause) return;

        if(animator.IsPlaying("move"))
        {
            Move();
            // Unscaled time makes movement and lifetime ignore Time.timeScale. Only gm.isPause
            // freezes them.
            generatedTime += Time.unscaledDeltaTime;
		}
        
        // Clear destroys only a living unit. A dead unit waits for its "fall" clip to end and then
        // Die.
        if(generatedTime>= 10f)
        {
            Clear();
        }
    }

  
    public void Move()
    {
        // Example: camera x 3 and distance 0.4 place the unit at x 3.4. With moveSpeed 0.5 and
        // direction -1, a 0.1 s frame lowers distance by 0.05. y and z are fixed at -0.3.
        Vector3 nPos = gm.tkCamera.transform.position;

        nPos.x += distance;

        Vector3 pos = Vector3.zero;
        pos.x = nPos.x;
        pos.y = -0.3f;
        pos.z = -0.3f;

        transform.position = pos;

        distance += moveSpeed * direction * Time.unscaledDeltaTime;
    }

	#endregion
    #region anm
    /// <summary>
    /// Only "fall" completions matter here. Going back to "move" also restarts the lifetime timer.
    /// </summary>
    public void AnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
    {
        if (clip.name == "fall")
        {
            if(isDead)
            {
                Die();
            }
            else
            {
                animator.Play("move");
            }

        }
    }
    #endregion
    #region 이벤트
    public void OnClick()
    {
        if(isLock) return;

        // The tutorial click is forwarded before the pause and death checks, so it reaches the
        // tutor system even then.
        if (pd.curStageNo == 1 && gm.um.tutorSystem.gameObject.activeSelf)
        {
            if (!pd.speechClearList.ContainsKey("tutor_goblin"))
                gm.um.tutorSystem.ClickEvent();
        }

        if (gm.isPause) return;

        if (isDead) return;

        if (snd_hited != null)
        {
            NGUITools.PlaySound(snd_hited, pd.sfxVolume);
        }

        PlayHitEffect(prefab_hitEff);

        // Each click restarts "fall", so rapid clicks keep the unit from moving.
        animator.Play("fall");

        if (hp > 0)
        {
            if(IsHit())
            {
                Hited();
                --hp;
            }

            // This knockback lasts only while falling. Move recomputes the position from camera x
            // plus distance, so the unit snaps back when "move" resumes.
            transform.Translate(-0.2f * direction, 0, 0);
        }

        // A unit whose hp is already 0 dies on its first click without any drop roll. The death
        // happens when "fall" finishes.
        if (hp <= 0)
        {
            isDead = true;
        }
	}

    /// <summary>
    /// Each drop type rolls separately, so one hit can give several drops.
    /// </summary>
    private void Hited()
    {
        if (IsObtained(gGDB.GoldRate))
        {
            // Gold is a percentage of stage gold, truncated to an int. For example, goldByStage
            // 2000 with Gold 150 gives 3000.
            AddMoney(GameType.E_DropType.GOLD, (int)(goldByStage * (gGDB.Gold / 100f)));
        }

        if (IsObtained(gGDB.EtherRate))
        {
            AddMoney(GameType.E_DropType.ETHER, gGDB.Ether);
        }

        if (IsObtained(gGDB.StoneRate))
        {
            AddMoney(GameType.E_DropType.STONE, gGDB.Stone);
        }

        if (IsObtained(gGDB.AwStoneRate))
        {
            AddMoney(GameType.E_DropType.AW_STONE, gGDB.AwStone);
        }

        if (IsObtained(gGDB.BoxRate))
        {
            AddBox(gGDB.Box1, gGDB.Count1);
        }

        if (IsObtained(gGDB.GoblinRoomRate))
        {
            gm.OpenGoblinPotal();
        }

        gm.um.SetUIMoney();
    }

    /// <summary>
    /// rate is in hundredths of a percent. Range returns 0 to 9999, so 2500 means 25%, 0 never
    /// drops, and 10000 or more always drops.
    /// </summary>
    private bool IsObtained(int rate)
    {
        int randomKey = Random.Range(0, 10000);

        if (randomKey < rate)
        {
            return true;
        }

        return false;
    }

    private void AddMoney(GameType.E_DropType type, int value)
    {
        // The drop credits the amount when it lands (DropItem.Clear).
        gm.CreateItem(gameObject, value, type, 0f);
    }

    private void AddBox(string index, int count)
    {
        for(int i=0; i<count ; ++i)
        {
            BoxData bData = RewardMgr.Instance.CreateBox(index, 1);

            if (bData != null)
            {
                // Each box gets i + 0.3 (0.3, 1.3, 2.3…) as the last argument. A null from
                // CreateBox skips that box but keeps its index.
                gm.CreateDropBox(this.transform, bData, i + 0.3f);
            }
        }
    }

    /// <summary>
    /// Removes a living unit without drops when its lifetime runs out.
    /// </summary>
    void Clear()
    {
        if(!isDead)
        {
            isDead = true;
            Destroy(gameObject);
        }
    }

    void Die()
    {
        Destroy(gameObject);
    }
    #endregion

    #region effect method
    /// <summary>
    /// Clones each child of the prefab, not the prefab itself. Each clone is parented to this unit
    /// at the child's local position with z at -0.01. Animated clones destroy themselves when their
    /// clip ends; the others stay until the unit is destroyed.
    /// </summary>
    public void PlayHitEffect(GameObject prefab)
    {
        if (prefab == null) return;

        int size = prefab.transform.childCount;

        for (int i = 0; i < size; ++i)
        {
            Transform effTrans = prefab.transform.GetChild(i);
            if (effTrans != null)
            {
                GameObject newEff = GameObject.Instantiate(effTrans.gameObject) as GameObject;
                newEff.transform.parent = transform;
                Vector3 pos = effTrans.localPosition;
                pos.z = -0.01f;

                newEff.transform.localPosition = pos; 

                newEff.SetActive(true);

                tk2dSpriteAnimator anm = newEff.GetComponent<tk2dSpriteAnimator>();

                if (anm != null)
                {
                    anm.AnimationCompleted = MotionAnimationCompleted;
                    anm.Play();
                }
            }
        }

    }

    void MotionAnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
    {
        Destroy(anm.gameObject);
    }
    #endregion

    /// <summary>
    /// Must run before the first click. Speed, hp and touch count come from GameData for this row,
    /// and distance sets the starting offset from the camera.
    /// </summary>
    public void SetData(GoldGoblinDB gDB, float distance)
    {
        gGDB = gDB;

        this.distance = distance;

        moveSpeed = gd.GetGGoblinMoveSpeed(gGDB);

        hp = gd.GetGGoblinHp(gGDB);

        maxTouchCount = gd.GetGGoblinTouchCount(gGDB);
        curTouchCount = maxTouchCount;

        goldByStage = gm.GetGoldByStage();
    }

    /// <summary>
    /// Example: with maxTouchCount 3, clicks 1 and 2 miss and click 3 hits and resets the count to
    /// 3. A maxTouchCount of 1 or less makes every click a hit.
    /// </summary>
    private bool IsHit()
    {
        --curTouchCount;

        if (curTouchCount > 0) return false;

        curTouchCount = maxTouchCount;

        return true;
    }
}
