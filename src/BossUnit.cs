/*
 * Defines a boss that walks forward until it stops, then attacks on a timer. In game play each
 * attack is drawn by weight from the three options in BossShotSet; elsewhere the current attack
 * settings are reused. While in weaken mode, curSpTime counts down on the SP gauge and weaken mode
 * ends through WeakenModeFinish. Start reads weaken values from the monster database and shows the
 * boss status. ApearComplete opens a start dialog when one exists for this unit. SetHealthPoint
 * clamps health, updates the boss gauge and, on death, runs a knockdown with extra handling on the
 * last wave.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Holds three attack options, each with a prefab, a weight and an attack type. The default weights
/// for a, b and c are 70, 20 and 10, and every option uses the clip "attack".
/// </summary>
[System.Serializable]
public class BossShotSet {

    public UnityEngine.GameObject prefab_attack_a;
    public GameType.E_AttackType attack_type_a;

    public UnityEngine.GameObject prefab_attack_b;
    public int shot_rate_attack_a = 70;
    public int shot_rate_attack_b = 20;
    public GameType.E_AttackType attack_type_b = GameType.E_AttackType.ATTACK_STRONG;

    public UnityEngine.GameObject prefab_attack_c;
    public int shot_rate_attack_c = 10;
    public GameType.E_AttackType attack_type_c = GameType.E_AttackType.ATTACK_UNABLE_GUARD;
    
    public string clip_name_attack_a {
        get {
            return "attack";
        }
    }

    public string clip_name_attack_b {
        get {
            return "attack";
        }
    }

    public string clip_name_attack_c {
        get {
            return "attack";
        }
    }
}

public class BossUnit : EliteUnit {
    
    public BossShotSet attack_set = new BossShotSet();

    void Start () {

        if (animator != null) {

            attackDelayTime = unitData.AttackDelay;
            animator.Play(clip_name_move);
        }

        unitType = GameType.E_UnitType.MONSTER;

        SetDirection(-1);

        // If no MonDB entry exists for the unit id, weakenTime and maxWeakenPoint keep their
        // existing values.
        MonDB unitDB = gd.GetUnitMonDB(unitData.UnitId);
        if (unitDB != null) {
            weakenTime = unitDB.WeakenTime;
            maxWeakenPoint = unitDB.MaxWeakenPoint;
        }

        groundPosY = transform.position.y;

        if (gm.sceneType == GameType.E_SceneType.GAME_PLAY) {
            AttachMark();
            gm.um.ShowBossStatus(unitData.Name);
        }

        BaseApear ba = GetComponent<BaseApear>();
        // Without a BaseApear component the appear step completes at once; otherwise Start does
        // not call ApearComplete.
        if (ba == null) {
            ApearComplete();
        }
    }
    
    public override void ApearComplete ()
    {
        if (gm.sceneType == GameType.E_SceneType.GAME_PLAY) {
            // The start dialog opens only in game play and only if the boss dialog table has an
            // entry for this unit id.
            if (gd.bossDialogDBList.Count > 0) {

                if (gd.bossDialogDBList.ContainsKey(unitData.UnitId)) {
                    gm.um.OpenDialog(this, gd.GetBossDialogText(E_UnitDialog.Start, unitData.UnitId));
                }
            }
        }
    }

	void Update () {

        if (CheckPause())
            return;

        if (gd.isDefeat)
            return;

        BackStepCollsion();
        // Weaken mode ticks down before the unabled check returns, so the SP gauge keeps moving
        // while the boss cannot act.
        if (isWeakenMode) {
            curSpTime -= Time.deltaTime;
            gm.um.CalcMonSpGage(curSpTime, maxSpTime);

            if (curSpTime <= 0f) {
                WeakenModeFinish();
            }
        }

        if (CheckUnabled())
            return;

        attackElapsedTime += Time.deltaTime;
        // bAttackMarked forces the attack branch even when IsStop is false. Any running slide
        // tween is killed first so the boss does not keep sliding while it attacks.
        if (IsStop() || bAttackMarked) {

            if (tweenSlide != null) {
                tweenSlide.Kill();
                tweenSlide = null;
            }

            if (!AniIsPlaying(clip_name_attack)) {

                clip_name_attack = "attack";
                attackDelayTime = unitData.AttackDelay + debufElectricValue;

                //攻撃
                if (attackElapsedTime >= attackDelayTime) {
                    
                    
                    attackElapsedTime = 0f;

                    //次の攻撃ディレイ色々
                    if (gm.sceneType == GameType.E_SceneType.GAME_PLAY) {

                        attackDelayTime = Random.Range(unitData.AttackDelay - 0.5f, unitData.AttackDelay);
                        SetAttackStyle();
                        AttackPlayStyle(GameType.E_AttackStyle.ATTACK_NORMAL);
                    }
                    //タイトル画面中
                    else {

                        AttackPlayStyle(GameType.E_AttackStyle.ATTACK_NORMAL);
                    }
                }
                //未攻撃
                else {

                    if (!AniIsPlaying(clip_name_idle) && !bHitedAni) {
                        AniPlay(clip_name_idle);
                    }
                }
            }

            // Returning here keeps the movement below from running in the same frame as the attack
            // or idle logic.
            return;
        }
        
        if (!AniIsPlaying(clip_name_attack) && !bHitedAni && !AniIsPlaying(clip_name_move)) {
            AniPlay(clip_name_move);
        }
        
        //移動
        if (AniIsPlaying(clip_name_move)) {
            Move(unitData.MoveSpeed);
        }
    }

    //ストレート攻撃・強攻撃のランダム設定
    private void SetAttackStyle() {

        // With the default weights the sum is 100, and a roll of 75 is not below 70 but is below
        // 90, so option b is chosen. If the chosen prefab is null, the previous clip, prefab and
        // type stay in place. If all weights are 0, Random.Range(0, 0) returns 0 and option c is
        // chosen.
        int sumRate = attack_set.shot_rate_attack_a + attack_set.shot_rate_attack_b + attack_set.shot_rate_attack_c;
        int rate = Random.Range(0, sumRate);
        if (rate < attack_set.shot_rate_attack_a) {
            if (attack_set.prefab_attack_a != null) {
                clip_name_attack = attack_set.clip_name_attack_a;
                prefab_shot = attack_set.prefab_attack_a;
                attackType = attack_set.attack_type_a;
            }
        }
        else if (rate < (attack_set.shot_rate_attack_a + attack_set.shot_rate_attack_b)) {
            if (attack_set.prefab_attack_b != null) {
                clip_name_attack = attack_set.clip_name_attack_b;
                prefab_shot = attack_set.prefab_attack_b;
                attackType = attack_set.attack_type_b;
            }
        }
        else {
            if (attack_set.prefab_attack_c != null) {
                clip_name_attack = attack_set.clip_name_attack_c;
                prefab_shot = attack_set.prefab_attack_c;
                attackType = attack_set.attack_type_c;
            }
        }
    }

    public override void SetAttackType()
    {
        // With bossUnableGuardRate at 30, a roll of 12 gives an unguardable attack and a roll of
        // 45 gives a strong one.
        int rnd = Random.Range(0,100);
        if (rnd < gm.monCamp.bossUnableGuardRate) {
            attackType = GameType.E_AttackType.ATTACK_UNABLE_GUARD;
        } else {
            attackType = GameType.E_AttackType.ATTACK_STRONG;
        }
    }

    public override void SetHealthPoint(long point) {

        if (isDead)
            return;

        if (point < 0)
            isDamageColor = true;

        // prevHealthPoint keeps the health value from before this change.
        prevHealthPoint = unitData.HealthPoint;
        unitData.HealthPoint += point;
        if (unitData.HealthPoint > unitData.MaxHealthPoint)
            unitData.HealthPoint = unitData.MaxHealthPoint;

        if (unitData.HealthPoint <= 0) {

            if (gm.unitCamp.IsHeroDie())
                return;

            isDead = true;
            unitData.HealthPoint = 0;
            attackType = GameType.E_AttackType.NORMAL;

            gm.um.monHp.SetActive(false);
            gm.um.monSp.SetActive(false);

            //最終裁定
            if (monType == GameType.E_MonType.BOSS &&
                gm.monCamp.isLastWave) {

                if (gm.sceneType == GameType.E_SceneType.GAME_PLAY) {
                    //Dialog
                    if (gd.bossDialogDBList.ContainsKey(unitData.UnitId)) {
                        gm.um.OpenDialog(this, gd.GetBossDialogText(E_UnitDialog.Die, unitData.UnitId));
                    }

                    gm.StopBGM();
                    gm.um.PlayDieFade();
                    gm.monCamp.BombMonList();
                }
                SetDieKnockdown(0.5f, 1f, 0.5f);
            } else {
                SetDieKnockdown(0.5f, 1f, 0.5f);
            }
        }

        // The gauge update is skipped when there is no UI manager.
        if (gm.um != null) {
            gm.um.CalcBossHpGage(this);
        }
    }
}
