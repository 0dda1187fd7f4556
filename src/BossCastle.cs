/*
 * Runs a stationary boss that idles and attacks on a timer. When the delay has passed and no
 * attack clip is playing, it picks an entry from attackList by weighted roll, loads that entry's
 * clip, shot prefab and type, and fires through AttackPlay. Hits reach SetHealthPoint through the
 * damage options in Hited. Zero health starts a death sequence that finishes four seconds later in
 * CoFinishDie. Animation user triggers are forwarded to AnimationTrigger by animation name.
 */
using UnityEngine;
using SmoothMoves;

public class BossCastle : BaseUnit {

    public bool isWeakenMode { get; set; }
    public RateShotSet[] attackList;
    int curAttackIdx = 0;
    Vector3 heroPos;
    bool isShownWpBar = false;
    
    void Awake () {
        Init();
        InitAnimator();
    }

    protected override void InitAnimator ()
    {
        // The bone animation must sit on a child named "bone_unit". The idle, fall and hit clip
        // names are only set when it is found.
        bone_animation = transform.Find("bone_unit").GetComponent<BoneAnimation>();
        if (bone_animation != null) {
            
            bone_animation.RegisterUserTriggerDelegate(BoneAnimationEventTrigger);
            clip_name_idle = "idle";
            clip_name_fall = "fall";
            clip_name_hited = "hit";
        }
    }

    public void BoneAnimationEventTrigger(UserTriggerEvent evt) {

        AnimationTrigger(evt.animationName);
    }

	//-----------------------------------------------------------------------------	
	// Function   : Start 
	// Description: 開始
	//-----------------------------------------------------------------------------	
	void Start () {

        unitType = GameType.E_UnitType.MONSTER;
        SetDirection(-1);

        groundPosY = transform.position.y;

        if (gm.sceneType == GameType.E_SceneType.GAME_PLAY) {
            gm.um.ShowBossStatus(unitData.Name);
        }

        if (bone_animation != null) {
            ApearComplete();
        }
    }

    public override void ApearComplete ()
    {
        AniPlay(clip_name_idle);
    }

	//-----------------------------------------------------------------------------	
	// Function   : Update 
	// Description: 更新
	//-----------------------------------------------------------------------------	
	void Update () {

        if (CheckPause())
            return;

        if (gd.isDefeat)
            return;

        PushHeroCollsion();
        // Hero collision pushing runs before the unabled check, so it still happens while the boss
        // cannot act.
        if (CheckUnabled())
            return;

        attackElapsedTime += Time.deltaTime;
        if (IsStop()) {

            if (!AniIsPlaying(clip_name_attack)) {

                // The delay is recomputed every frame the boss waits, so a change in
                // debufElectricValue applies before the next attack.
                attackDelayTime = unitData.AttackDelay + debufElectricValue;

                //攻撃
                if (attackElapsedTime >= attackDelayTime) {

                    attackElapsedTime = 0f;

                    // Weighted pick: with rates 50, 30 and 20, a roll of 65 passes 50 and stops at
                    // an accumulated 80, choosing index 1. If the rates sum below 100 and the roll
                    // lands above them, curAttackIdx keeps its previous value, which is 0 at
                    // first.
                    int a = Random.Range(0,100);
                    int accumulate = 0;
                    for (int i = 0; i < attackList.Length; i ++) {

                        accumulate += attackList[i].rate;
                        if (a < accumulate) {
                            curAttackIdx = i;
                            break;
                        }
                    }

                    clip_name_attack = attackList[curAttackIdx].clip_name.ToString();
                    prefab_shot = attackList[curAttackIdx].prefab_shot;
                    attackType = attackList[curAttackIdx].attack_type;

                    AttackPlayStyle(GameType.E_AttackStyle.ATTACK_NORMAL);
                }
                //未攻撃
                else {

                    // Idle is only restarted when no hit animation is playing, so the hit reaction
                    // is not cut short.
                    if (!AniIsPlaying(clip_name_idle) && !bHitedAni) {
                        AniPlay(clip_name_idle);
                    }
                }
            }
        }
	}

    private void CheckCamera() {

        if (gm.isFollowCamera) {
            float diff = transform.position.x - gm.tkCamera.transform.position.x;
            if (diff < 2.5f)
                gm.isFollowCamera = false;
        }
    }

    public override void AttackPlayStyle(GameType.E_AttackStyle style)
    {
        attackStyle = style;
        AttackPlay(prefab_shot);
    }
    
    public override void SetHealthPoint(long point) {

        if (isDead)
            return;

        // Positive points heal and are clamped to MaxHealthPoint. Negative points also set the
        // damage color flag.
        if (point < 0)
            isDamageColor = true;

        unitData.HealthPoint += point;
        if (unitData.HealthPoint > unitData.MaxHealthPoint)
            unitData.HealthPoint = unitData.MaxHealthPoint;

        if (unitData.HealthPoint <= 0) {

            // While the hero is dead, a lethal hit leaves health at or below zero without marking
            // the boss dead, and the gauge update at the end is skipped.
            if (gm.unitCamp.IsHeroDie())
                return;

            isDead = true;
            unitData.HealthPoint = 0;
            attackType = GameType.E_AttackType.NORMAL;

            gm.um.monHp.SetActive(false);
            gm.um.monSp.SetActive(false);

            gm.StopBGM();

            if (snd_die_knockdown != null) {
                NGUITools.PlaySound(snd_die_knockdown, pd.bgmVolume);
            }

            // A BombPack effect is spawned at the boss under the shot layer with its time set to
            // 3, alongside a camera shake and bombing of the monster list.
            GameObject obj = Instantiate(Resources.Load("prefabs/Effect/BombPack")) as GameObject;
            obj.transform.position = transform.position;
            obj.transform.parent = gm.shotLayer.transform;
            BombPack bp = obj.GetComponent<BombPack>();
            bp.time = 3f;
            gm.ShakeCameraDelay(10, 0.3f);

            gm.monCamp.BombMonList();
            AniPlay(clip_name_fall);
            // CoFinishDie is called by name, so renaming the method breaks this delayed cleanup.
            Invoke("CoFinishDie", 4f);
        }

        gm.um.CalcBossHpGage(this);
    }

    void CoFinishDie() {

        gm.um.PlayDieFade();

        //Unit除去
        if (camp != null) {
            camp.UnitDead(gameObject);
        }

        DieBomb();
    }

    void CoEnding() {

        gm.um.cLoading.LoadFade("EndingScene");
    }

    //当たった時
    public override void Hited(GameObject shot)
    {
        HitOptionBase[] options = shot.GetComponents<HitOptionBase>();
        if (options == null)
            return;

        ShotBase sb = shot.GetComponent<ShotBase>();

        HitOptionBase hitopt = null;
        for (int i = 0; i < options.Length; i++) {

            // Checking isDead before each option stops the remaining options once an earlier
            // damage option has killed the boss.
            if (isDead)
                return;

            hitopt = options[i];

            //ダメージ
            if (hitopt.type == GameType.E_HitOption.DAMAGE) {
                hitopt.Hited(this, sb.owner);
            }
        }
    }
    public override void AniPlay(string clipName) {

        bone_animation.Play(clipName);
    }

    public override bool AniIsPlaying(string clipName) {

        return bone_animation.IsPlaying(clipName);
    }
}
