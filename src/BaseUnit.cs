/*
 * Runs one combat unit in a side-scrolling battle. Each frame it checks pause, defeat and
 * disabling debuffs, then either walks along its facing direction or, once a target is inside its
 * stop or shot range, waits out its attack delay and plays the attack clip. An event frame in the
 * attack clip starts the AttackShot coroutine, which spawns shot prefabs under the game manager's
 * shot layer and fires them at a target found by a 2D linecast. Damage passes through Hited to the
 * shot's hit options and then to SetHealthPoint; at zero health a knockdown starts, and a delayed
 * CoDie calls Die to notify the camp and destroy the object. Awake runs Init and InitAnimator, so
 * the child transforms, collider and animator must exist before Start and Update use them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SmoothMoves;
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

/// <summary>
/// The virtual members (InitData, InitAnimator, AttackPlayStyle, Move, Hited, SetHealthPoint,
/// CalcHpGage, the animation wrappers and callbacks) are the points where derived types can change
/// this behaviour.
/// </summary>
public class BaseUnit : MonoBehaviour {
	public bool isDungeonBoss;

    [Tooltip("여러 유닛을 하나의 그룹으로 처리한다.")]
    public bool isGroup;

	/// <summary>
	/// Shared game data singleton, read at construction. InitData reads it during Awake.
	/// </summary>
	protected GameData gd = GameData.GetInstance();

	public UnitData unitData;

	public GameObject prefab_shot;

	public AudioClip snd_die_knockdown;

	public GameObject prefab_dieEff;

	/// <summary>
	/// The shot prefab remembered by AttackPlay. The attack clip's animation event fires it later
	/// through AnimationTrigger, and it stays set after the attack ends.
	/// </summary>
	private GameObject prefab_curShot;

	/// <summary>
	/// True while the HP bar is showing after a health change, so only one hide timer is scheduled
	/// at a time.
	/// </summary>
	private bool isShownHpBar;

	/// <summary>
	/// Recomputed on every idle frame in Update as the unit's AttackDelay plus debufElectricValue.
	/// </summary>
	protected float attackDelayTime;
	/// <summary>
	/// Grows on every frame that is not paused or disabled, including walking frames, so a unit
	/// that reaches its target after the delay has passed attacks at once.
	/// </summary>
	protected float attackElapsedTime = 0f;
	/// <summary>
	/// Set by a negative health change. LateUpdate clears it after 0.1 seconds of flashing.
	/// </summary>
	protected bool isDamageColor;

	/// <summary>
	/// Length of the ray cast from the collider's front edge while bStopRangeCheck is true.
	/// </summary>
	public float stopRange = 0.1f;

	public float debufBleedingValue = 0;
	public float debufStunValue = 0;
	/// <summary>
	/// Added to the attack delay. For example, AttackDelay 1.5 with a value of 0.5 gives 2.0
	/// seconds between normal attacks.
	/// </summary>
	public float debufElectricValue = 0;

	protected PersistData pd = PersistData.GetInstance();
	protected tk2dClippedSprite spr_hp_fg;
	protected CustomColor customColor;
	protected Renderer render;

	protected tk2dClippedSprite spr_sp_fg;
	protected float curSpTime;
	protected float maxSpTime;

	private bool bSkillReady;


	/// <summary>
	/// Indexed by (int)E_BufState, so only state values 0 to 8 fit. A null slot means that debuff
	/// is absent, and a destroyed debuff object also reads as absent through Unity's null
	/// comparison.
	/// </summary>
	protected GameObject[] debufList = new GameObject[9];

	protected string clip_name_hited = "hit";
	/// <summary>
	/// True for 0.2 seconds after the hit clip starts. While set, Update does not restart the idle
	/// or move clip.
	/// </summary>
	protected bool bHitedAni;

	/// <summary>
	/// Makes CoDie run the death effect and Die at most once, even if a knockdown is started more
	/// than once.
	/// </summary>
	private bool isDeadNoti = false;

	/// <summary>
	/// Distance DamagedStep pushes the unit back. It defaults to 0.1 and is replaced from the
	/// global table when data is loaded.
	/// </summary>
	protected float damageStep = 0.1f;

	#region getter/setter
	public GameManager gm{ get; set;}
	public GameType.E_MonType monType{ get; set;}
	public GameType.E_UnitType2 unitType2{ get; set;}
	/// <summary>
	/// Written as the x scale by SetDirection and used as the sign of every movement, slide and
	/// probe, so it is expected to be 1 or -1.
	/// </summary>
	public int direction{ get; set;}
	public Transform pos_center{ get; set; }
	public Transform pos_shot{ get; set; }
	public Transform pos_shot_skill{ get; set; }
	public GameType.E_UnitType unitType{ get; set; }
	public bool isDead{ get; set; }
	public LayerMask targetLayer{ get; set; }
	public Transform pos_hp { get; set; }
	public GameObject hpBar{ get; set; }
	public GameObject shadow{ get; set; }

	public SmoothMoves.BoneAnimation bone_animation{ get; set; }
	public tk2dSpriteAnimator animator{ get; set; }
	public BaseCamp camp{ get; set;}

	public float shotRange{ get; set; }
	/// <summary>
	/// Chooses which probe IsStop uses: the short stop-range ray when true, the shot-range ray when
	/// false. The collision corrections clear it on other units.
	/// </summary>
	public bool bStopRangeCheck{ get; set; }
	/// <summary>
	/// When true, CheckPause halts all Update logic.
	/// </summary>
	public bool unable{ get; set; }

	public string clip_name_attack{ get; set; }
	public string clip_name_move{ get; set; }
	public string clip_name_idle{ get; set; }
	public string clip_name_fall{ get; set; }

	public float elapsedDamageTime{ get; set; }

	public GameType.E_AttackStyle attackStyle{ get; set; }
	public GameType.E_AttackType attackType{ get; set; }
	public bool isAir{ get; set; }
	public bool isApear{ get; set; }

	public bool isDieKnockdown{ get; set; }

	public GameObject spBar{ get; set; }

	public GameObject hpspBar{ get; set; }

	public Tweener tweenSlide{ get; set;}

	public float groundPosY{ get; set;}

	public Collider2D coll2d{ get; set;}
	/// <summary>
	/// Health value captured just before the latest SetHealthPoint change.
	/// </summary>
	public long prevHealthPoint{ get; set;}

	/// <summary>
	/// 소환된 유닛인지 표시
	/// </summary>
	public bool isSummon{ get; set;}

	/// <summary>
	/// 죽은 후에도 시체 유지
	/// </summary>
	public bool isKeepBody{ get; set;}
	#endregion



	/// <summary>
	/// Init must run before InitAnimator; InitAnimator sets the clip names that Start and Update
	/// rely on.
	/// </summary>
	void Awake() {
		Init();

		InitAnimator();
	}

	/// <summary>
	/// Called from Init during Awake. If data is not yet loaded, damageStep keeps its default.
	/// </summary>
	protected virtual void InitData() {
		if (gd.isLoaded) {
			damageStep = gd.globalDBList[16];
		}
	}

	/// <summary>
	/// The attack delay and the move clip are set here only when a tk2d animator exists. The unit
	/// is then forced to face left as a monster, regardless of inspector values. Start depends on
	/// Init having found the GameManager, since gm is dereferenced here.
	/// </summary>
	void Start () {
		if (animator != null) {
			attackDelayTime = unitData.AttackDelay;
			animator.Play(clip_name_move);
		}

		SetDirection(-1);

        unitType = GameType.E_UnitType.MONSTER;


		groundPosY = transform.position.y;

		// AttachHpBar creates a bar only when no "HpBar" child exists, so a bar built into the
		// prefab and found by Init is kept.
		if (gm.sceneType == GameType.E_SceneType.GAME_PLAY)
			AttachHpBar("HpBar", false);
	}

    /// <summary>
    /// A negative dir targets UnitLayer; zero or positive targets MonsterLayer. The whole local
    /// scale is replaced with (dir, 1, 1), so -1 mirrors the sprite and any other magnitude would
    /// stretch it.
    /// </summary>
    public void SetDirection(int dir)
    {
        if (dir < 0)
            targetLayer = LayerMask.GetMask("UnitLayer");
        else
            targetLayer = LayerMask.GetMask("MonsterLayer");

        direction = dir;
        transform.localScale = new Vector3(direction, 1, 1);
    }

    /// <summary>
    /// Resets flags, locates the GameManager by object name, and caches the gauge sprites, anchor
    /// transforms and collider. Any bars found here are hidden until CalcHpGage first shows them.
    /// </summary>
    protected void Init() {
		isKeepBody = false;
		unable = false;
		InitData();

		GameObject go_gameMgr = GameObject.Find ("GameManager");
		if (go_gameMgr != null) {
			gm = go_gameMgr.GetComponent<GameManager>();
		}

		#region HP Bar
		Transform t = transform.Find ("HpBar");
		if (t != null) {
			// A found bar must have an "spr_fg" child, or GetComponent is called on null.
			spr_hp_fg = t.Find("spr_fg").GetComponent<tk2dClippedSprite>();
			hpBar = t.gameObject;
			hpBar.SetActive(false);
		}
		#endregion

		#region SP Bar
		t = transform.Find ("SpBar");
		if (t != null) {
			spr_sp_fg = t.Find("spr_fg").GetComponent<tk2dClippedSprite>();
			spBar = t.gameObject;
			spBar.SetActive(false);
		}
		#endregion

		// The unit must have an "spr_shadow" child; without one, reading .gameObject throws.
		shadow = transform.Find ("spr_shadow").gameObject;

		#region shotRange
		// Without prefab_shot, shotRange stays 0, so IsStop's shot-range probe has zero length.
		if (prefab_shot != null) {
			ShotBase _shotOption = prefab_shot.GetComponent<ShotBase> ();
			shotRange = _shotOption.shotRange;
		}
		#endregion

		// Every unit starts by probing with the short stop-range ray.
		bStopRangeCheck = true;

		pos_shot = transform.Find ("pos_shot");
		pos_shot_skill = transform.Find ("pos_shot_skill");
		pos_center = transform.Find ("pos_center");
		pos_hp = transform.Find ("pos_hp");

        // Both the overlap corrections and the probes read this collider's bounds and offset.
        coll2d = GetComponent<Collider2D>();
	}

	/// <summary>
	/// Takes the first tk2dSpriteAnimator in the children and hooks its event and completion
	/// callbacks, replacing any delegates already assigned. Attack and fall are set to play once,
	/// so IsPlaying turns false when they end and Update can resume idle or move. Idle and move
	/// loop. All four clips must exist in the animator's library.
	/// </summary>
	protected virtual void InitAnimator() {
		animator = GetComponentInChildren<tk2dSpriteAnimator>();
		if (animator != null) {
			customColor = animator.GetComponent<CustomColor>();
            render = animator.GetComponent<Renderer> ();

			animator.AnimationEventTriggered = AnimationEventTriggered;
			animator.AnimationCompleted = AnimationCompleted;
			clip_name_attack = "attack";
			clip_name_move = "move";
			clip_name_idle = "idle";
			clip_name_fall = "fall";

			animator.GetClipByName(clip_name_attack).wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
			animator.GetClipByName(clip_name_idle).wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
			animator.GetClipByName(clip_name_fall).wrapMode = tk2dSpriteAnimationClip.WrapMode.Once;
			animator.GetClipByName(clip_name_move).wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;

		}
	}

	/// <summary>
	/// Instantiates the named bar only when no child of that name exists. It is placed 0.1 above
	/// the height from GetHpLocalPosY; for example, pos_hp at y 1.2 puts the bar at local y 1.3.
	/// </summary>
	protected void AttachHpBar(string resName, bool bShow) {
		Transform t = transform.Find (resName);
		if (t == null) {
			float hpLocalPosY = GetHpLocalPosY();
			hpBar = Rsc.Instance(resName);
			if (hpBar != null) {
				hpBar.name = resName;
				hpBar.transform.parent = transform;
				Vector3 v = Vector3.zero;
				v.y = hpLocalPosY+0.1f;
				hpBar.transform.localPosition = v;
				spr_hp_fg = hpBar.transform.Find("spr_fg").GetComponent<tk2dClippedSprite>();
				// Start passes false, so the bar stays hidden until the first health change.
				hpBar.SetActive(bShow);
			}
		}
	}

	/// <summary>
	/// Same as AttackHpBar but offset 0.2 above the HP height, so it sits 0.1 above the HP bar. The
	/// visibility at the end applies even when the child already existed.
	/// </summary>
	protected void AttachSpBar(string resName, bool bShow) {
		Transform t = transform.Find (resName);
		if (t == null) {
			float hpLocalPosY = GetHpLocalPosY();		//hpLocalPosY는 현재 스프라이트 기준의 높이 이다.(모션에 따라 스프라이트의 크기가 달라질 수 있으므로 Init()에서는 하면 안된다.)
			spBar = Rsc.Instance(resName);
			spBar.name = resName;
			spBar.transform.parent = transform;
			Vector3 v = Vector3.zero;
			v.y = hpLocalPosY+0.2f;
			spBar.transform.localPosition = v;
			spr_sp_fg = spBar.transform.Find("spr_fg").GetComponent<tk2dClippedSprite>();
		}
		spBar.SetActive(bShow);
	}

	/// <summary>
	/// The combined bar uses pos_hp's x and y without an extra offset, caches both foreground
	/// sprites, and is always activated.
	/// </summary>
	protected void AttachHpSpBar(string resName) {
		Transform t = transform.Find (resName);
		if (t == null) {
			float hpLocalPosY = GetHpLocalPosY();		//hpLocalPosY는 현재 스프라이트 기준의 높이 이다.(모션에 따라 스프라이트의 크기가 달라질 수 있으므로 Init()에서는 하면 안된다.)
			float hpLocalPosX = GetHpLocalPosX();
			hpspBar = Rsc.Instance(resName);
			hpspBar.name = resName;
			hpspBar.transform.parent = transform;
			Vector3 v = Vector3.zero;
			v.x = hpLocalPosX;
			v.y = hpLocalPosY;
			hpspBar.transform.localPosition = v;
			spr_hp_fg = hpspBar.transform.Find("spr_hp_fg").GetComponent<tk2dClippedSprite>();
			spr_sp_fg = hpspBar.transform.Find("spr_sp_fg").GetComponent<tk2dClippedSprite>();
		}
		hpspBar.SetActive(true);
	}

	/// <summary>
	/// Toggles whichever of the three bar kinds this unit has.
	/// </summary>
	public void ShowGage(bool b) {
		if (hpBar != null)
			hpBar.SetActive(b);
		if (spBar != null)
			spBar.SetActive(b);
		if (hpspBar != null)
			hpspBar.SetActive(b);
	}

	public virtual void ApearComplete() {
	}

	/// <summary>
	/// Uses pos_hp's local y when that anchor exists. Otherwise it uses the current sprite frame's
	/// height times the sprite's y scale; for example, a bounds height of 2 at scale 0.5 gives 1.
	/// Without pos_hp it therefore needs a tk2d animator.
	/// </summary>
	public float GetHpLocalPosY() {
		float h = 0;
		if (pos_hp != null)
			h = pos_hp.localPosition.y;
		else {
			Vector2 spSize = (Vector2)animator.Sprite.CurrentSprite.GetBounds ().size;
			h = spSize.y*animator.Sprite.scale.y;
		}
		return h;
	}

	/// <summary>
	/// Returns 0 when there is no pos_hp anchor.
	/// </summary>
	public float GetHpLocalPosX() {
		float h = 0;
		if (pos_hp != null)
			h = pos_hp.localPosition.x;
		return h;
	}

	/// <summary>
	/// Pause (paused game, dead or unable) and defeat stop everything. The overlap correction then
	/// runs even for stunned, frozen or knocked-down units, and only after that do disabling states
	/// halt the attack timer and movement.
	/// </summary>
	void Update () {
		if (CheckPause()) {
			return;
		}

		if (gd.isDefeat) {
			return;
		}

		BackStepCollsion ();

		if (CheckUnabled ()) {
			return;
		}

		attackElapsedTime += Time.deltaTime;

		if (IsStop ()) {
			// Nothing is decided while the attack clip plays, so an attack always finishes before
			// the next one or before walking.
			if (!AniIsPlaying(clip_name_attack)) {
				// Restores the normal attack clip name before attacking, since the property is
				// public and may hold another clip.
				clip_name_attack = "attack";
				attackDelayTime = unitData.AttackDelay + debufElectricValue;
				if(attackElapsedTime >= attackDelayTime) {
					attackElapsedTime = 0;
					AttackPlayStyle(GameType.E_AttackStyle.ATTACK_NORMAL);
				}
				else {
					// Starts idle only if it is not already playing and no hit reaction is active,
					// so the looping clip is not restarted every frame.
					if (!AniIsPlaying(clip_name_idle) && !bHitedAni)
						AniPlay(clip_name_idle);
				}
			}
		} else {
			// Switches to move only when no attack, hit or move clip is running.
			if (!AniIsPlaying(clip_name_attack) && !bHitedAni && !AniIsPlaying(clip_name_move))
				AniPlay(clip_name_move);

			// Walking happens only while the move clip plays, so a hit reaction pauses movement.
			if (AniIsPlaying(clip_name_move)) {
				Move (unitData.MoveSpeed);
			}
		}
	}

	/// <summary>
	/// 유닛과 유닛(영웅포함)이 겹쳐 졌을때 티격태격 하는것 방지.
	/// </summary>
	public void BackStepCollsion() {
		// Measures the overlap between this unit's rear edge and the hero's front edge along x.
		// For example, with this unit at x 5 and half width 0.5, and the hero at x 4 with half
		// width 0.6 (offsets 0), dist is 5 - 0.5 - 4.6 = -0.1 and dd is 0.4. The layout assumes
		// this unit stands to the right of the hero. Skipped while dying or when the collider is
		// off.
		if (isDieKnockdown)
			return;

		if (gm.cHero == null)
			return;
        if (!coll2d.enabled)
            return;

        //충돌 보정.
        {
            float heroW = coll2d.bounds.size.x * 0.5f + coll2d.offset.x;
            float enemyW = gm.cHero.coll2d.bounds.size.x * 0.5f + gm.cHero.coll2d.offset.x;

            float dist = transform.position.x - heroW - (gm.cHero.transform.position.x + enemyW);
            if (dist < 0)
            {
                float dd = Mathf.Abs(dist) + 0.3f;
                // Fixed objects never move. Instead, the hero's slide tween is killed and the hero
                // is translated back by dd.
                if (unitType2 == GameType.E_UnitType2.FIXED_OBJECT)
                {
                    gm.cHero.CancelSlide(dd);
                }
                else
                {
                    transform.Translate(dd, 0, 0);

                    // A unit pushed out of the overlap also loses its knockdown debuff object,
                    // which otherwise keeps CheckUnabled true.
                    GameObject goKnockdown = GetDebuf(GameType.E_BufState.KNOCKDOWN);
                    if (goKnockdown != null)
                    {
                        Destroy(goKnockdown);
                    }
                }
                // Makes the hero's next IsStop use its shot-range probe.
                gm.cHero.bStopRangeCheck = false;
            }
        }

        //아군충돌 보정.
        {
            // Applies the same correction against every friendly unit, skipping null entries.
            // Pushes add up when several friends overlap at once, and knockdown is not cleared in
            // this pass.
            List<FriendUnit> listFU = gm.unitCamp.GetFriendList();
            for (int i = 0; i < listFU.Count; ++i)
            {
                FriendUnit fu = listFU[i];
                if (fu != null)
                {
                    float myW = coll2d.bounds.size.x * 0.5f + coll2d.offset.x;
                    float fuW = fu.coll2d.bounds.size.x * 0.5f + fu.coll2d.offset.x;

                    float dist = transform.position.x - myW - (fu.transform.position.x + fuW);
                    if (dist < 0)
                    {
                        float dd = Mathf.Abs(dist) + 0.3f;
                        if (unitType2 == GameType.E_UnitType2.FIXED_OBJECT)
                        {
                            fu.CancelSlide(dd);
                        }
                        else
                        {
                            transform.Translate(dd, 0, 0);
                        }
                        fu.bStopRangeCheck = false;
                    }
                }
            }
        }
	}

    /// <summary>
    /// 유닛이 영웅을 밀고 움직이게 한다.
    /// </summary>
    public void PushHeroCollsion()
    {
        // Reacts only to overlaps deeper than 0.5. The hero is pushed back by the depth plus 0.2
        // (dist -0.8 moves it 1.0) while this unit stays in place.
        if (gm.cHero == null)
            return;

        float myW = coll2d.bounds.size.x * 0.5f + coll2d.offset.x;
        float enemyW = gm.cHero.coll2d.bounds.size.x * 0.5f + gm.cHero.coll2d.offset.x;

        float dist = transform.position.x - myW - (gm.cHero.transform.position.x + enemyW);
        if (dist < -0.5)
        {
             float dd = Mathf.Abs(dist)+0.2f;
             gm.cHero.CancelSlide(dd);
        }
    }

	/// <summary>
	/// The damage flash holds until more than 0.1 seconds have accumulated, then colours are
	/// restored. The dead tint is applied after it on every frame, so it wins whenever both apply.
	/// </summary>
	void LateUpdate () {
		if(render != null) {
			if(isDamageColor) {
				DamagedColor ();
				elapsedDamageTime += Time.deltaTime;
				if(elapsedDamageTime > 0.1f) {
					elapsedDamageTime = 0;
					isDamageColor = false;
					OriginColor();
				}
			}

			if(isDead) {
				DeadColor ();
			}
		}
	}

	public bool CheckPause() {
		if (gm.isPause || isDead || unable)
			return true;
		return false;
	}

	/// <summary>
	/// True while the unit is airborne or holds a stun, freezing or knockdown object. The slots are
	/// tested through Unity's object-to-bool conversion, so destroyed objects count as absent.
	/// </summary>
	public bool CheckUnabled() {
		if (isAir)
			return true;

		if (GetDebuf (GameType.E_BufState.STUN) || GetDebuf (GameType.E_BufState.FREEZING) || GetDebuf (GameType.E_BufState.KNOCKDOWN)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Overwrites the slot without destroying any object already stored there.
	/// </summary>
	public void SetDebuf(GameType.E_BufState s, GameObject debuf) {
		debufList[(int)s] = debuf;
	}
	public GameObject GetDebuf(GameType.E_BufState s) {
		return debufList[(int)s];
	}

	/// <summary>
	/// Moves along the unit's own x axis by speed times direction times frame time; for example,
	/// speed 2, direction -1 and a 0.02 s frame give -0.04.
	/// </summary>
	public virtual void Move(float speed) {
		transform.Translate (speed * direction * Time.deltaTime, 0, 0);
	}

	/// <summary>
	/// Multiplies the current x scale by dir, so two calls with -1 flip the unit back. Unlike
	/// SetDirection, it leaves the target layer unchanged.
	/// </summary>
	public void SetWalk(int dir) {
		direction = dir;

		Vector3 v = transform.localScale;
		v.x = v.x * dir;
		transform.localScale = v;
	}

	/// <summary>
	/// Checks the literal "attack" clip, not clip_name_attack, before forcing the name back.
	/// </summary>
	public void AttackNormal() {
		if (!isDead && !AniIsPlaying ("attack")) {
			clip_name_attack = "attack";
			AttackPlayStyle(GameType.E_AttackStyle.ATTACK_NORMAL);
		}
	}

	/// <summary>
	/// The recorded style is read later by GetShotPos when the shots are fired.
	/// </summary>
	public virtual void AttackPlayStyle(GameType.E_AttackStyle style) {
		attackStyle = style;
		AttackPlay (prefab_shot);
	}

	/// <summary>
	/// A null prefab does nothing, and no clip plays. Only non-monster units slide. The prefab is
	/// stored so the attack clip's event frame can fire it.
	/// </summary>
	public void AttackPlay(GameObject prefab) {
		if (prefab == null)
			return;

		prefab_curShot = prefab;
		if (unitType != GameType.E_UnitType.MONSTER)
			Slide(prefab);

		StartMotionEffect (prefab);

		AniPlay (clip_name_attack);
	}

	/// <summary>
	/// 슬라이딩 기능을 무시할지 말지.
	/// </summary>
	/// <returns><c>true</c> if this instance is cancel normal slide; otherwise, <c>false</c>.</returns>
	public virtual bool IsCancelNormalSlide() {
		// Base units never skip the slide that ShotOptionSlide requests.
		return false;
	}

	/// <summary>
	/// Kill(false) stops the tween without completing it, so SlideComplete does not run and the
	/// field is cleared here. A step of 0 only stops the slide; otherwise the unit moves back by
	/// step along its own x axis.
	/// </summary>
	public void CancelSlide(float step) {
		if (tweenSlide != null) {
			tweenSlide.Kill(false);
			tweenSlide = null;
		}

        if (step != 0) {
            transform.Translate(-step, 0, 0);
        }
	}

	/// <summary>
	/// Slides only when the prefab has ShotOptionSlide and the unit is neither cancelling nor
	/// knocked down. The target is the current world position plus direction times distance.
	/// Non-monsters refuse a slide that would put their local x below -1; for example, local x
	/// -0.5, direction -1 and distance 1 gives -1.5, so there is no slide. The tween is kept so
	/// CancelSlide can stop it.
	/// </summary>
	public void Slide(GameObject prefab) {
		ShotOptionSlide _shotOption = prefab.GetComponent<ShotOptionSlide> ();
		if (_shotOption != null) {
			if (IsCancelNormalSlide ())
				return;

			GameObject goKnockdown = GetDebuf (GameType.E_BufState.KNOCKDOWN);
			if (goKnockdown != null) {
				return;
			}

			Vector3 pos = transform.position;
			if (unitType == GameType.E_UnitType.MONSTER)
            {
                pos.x += direction * _shotOption.distance;
			} else {
				if(transform.localPosition.x + direction * _shotOption.distance < -1) {
					return;
				}
                pos.x += direction * _shotOption.distance;
			}

			float t = _shotOption.time;
			if (_shotOption.delayTime > 0) {
				tweenSlide = gameObject.transform.DOMove(pos, t).SetDelay(_shotOption.delayTime).OnComplete(SlideComplete);
			} else {
				tweenSlide = gameObject.transform.DOMove(pos, t).OnComplete(SlideComplete);
			}
		}
	}
	private void SlideComplete() {
		tweenSlide = null;
	}

	/// <summary>
	/// Plays the shot's motion sound, then instantiates a copy of each child of the motion-effect
	/// prefab rather than the prefab itself. The prefab must carry a ShotBase.
	/// </summary>
	public void StartMotionEffect(GameObject prefab) {
		if (pd.isAloneMode)		//혼자하기 모드
			return;

		if (prefab == null)
			return;

		ShotBase _shotOption = prefab.GetComponent<ShotBase> ();

		#region sound
		if (_shotOption.snd_motion != null) {
			NGUITools.PlaySound(_shotOption.snd_motion, pd.sfxVolume);
		}
		#endregion

		if (_shotOption.prefab_motionEffect != null) {
			bool fix = _shotOption.fixToCam;
			GameObject go_effect = _shotOption.prefab_motionEffect;
			int childCount = go_effect.transform.childCount;
			for(int i=0; i<childCount; ++i) {
				Transform t = go_effect.transform.GetChild (i);
				if (t != null) {
					GameObject go = Instantiate(t.gameObject) as GameObject;
					if(fix) {
						go.transform.parent = gm.t_cam;
						// For example, a camera zoom factor of 1 gives a moveValue of 2, shifting
						// the copy 2 units left of its authored offset within the camera's space.
						float moveValue = 3 - gm.tkCamera.ZoomFactor;		//(카메라가 위치한 월드xz좌표를 원점으로 한다.)
						Vector3 v = t.localPosition;
						v.x -= moveValue; 
						v.y -= gm.t_cam.position.y;
						v.z = -gm.t_cam.position.z-0.01f;
						go.transform.localPosition = v;
					}
					else {
						// Non-fixed copies follow the unit at their authored offset, pulled 0.01
						// along z.
						go.transform.parent = this.transform;
						Vector3 v = t.localPosition;
						v.z = 0.01f;
						go.transform.localPosition = v;
					}
					
					// The local scale is reset after parenting, so under a unit with x scale -1
					// the effect is mirrored along with it.
					go.transform.localScale = Vector3.one;
					go.SetActive(true);

					tk2dSpriteAnimator anim = go.GetComponent<tk2dSpriteAnimator>();
					if(anim != null) {
						// Copies with an animator draw on sorting order 1 and destroy themselves
						// when their clip ends. Copies without one stay in the scene.
						anim.Sprite.SortingOrder = 1;
						anim.AnimationCompleted = MotionAnimationCompleted;
						anim.Play();
					}
				}
			}
		}
	}
	
	private void MotionAnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip){
		Destroy(anm.gameObject);
	}

	/// <summary>
	/// Like StartMotionEffect, but each copy is placed at pos_shot's local position plus the
	/// child's own offset. Copies can get a random whole-degree rotation from 0 to 359.
	/// </summary>
	private void StartShotEffect(GameObject prefab) {
		if (pd.isAloneMode)		//혼자하기 모드
			return;
		
		if (prefab == null)
			return;
		
		ShotBase _shotOption = prefab.GetComponent<ShotBase> ();
		
		if (_shotOption.prefab_shotEffect != null) {
			GameObject go_effect = _shotOption.prefab_shotEffect;
			int childCount = go_effect.transform.childCount;
			for(int i=0; i<childCount; ++i) {
				Transform t = go_effect.transform.GetChild (i);
				if (t != null) {
					GameObject go = Instantiate(t.gameObject) as GameObject;
					go.transform.parent = this.transform;
					Vector3 v = Vector3.zero;
					v.x = pos_shot.transform.localPosition.x+t.localPosition.x;
					v.y = pos_shot.transform.localPosition.y+t.localPosition.y;
					v.z = pos_shot.transform.localPosition.z-0.01f;
					go.transform.localPosition = v;
					go.transform.localScale = Vector3.one;
					go.SetActive(true);

					if(_shotOption.isShotEffectRotate) {
						float z = UnityEngine.Random.Range(0, 360);
						go.transform.localRotation = Quaternion.Euler(0, 0, z);
					}
					
					tk2dSpriteAnimator anim = go.GetComponent<tk2dSpriteAnimator>();
					if(anim != null) {
						anim.Sprite.SortingOrder = 1;
						anim.AnimationCompleted = ShotEffectAnimationCompleted;
						anim.Play();
					}
				}
			}
		}
	}
	
	private void ShotEffectAnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip){
		Destroy(anm.gameObject);
	}
	/// <summary>
	/// 유닛이 공격할 때 샷을 만들고 발사. coroutine 
	/// </summary>
	public IEnumerator AttackShot(GameObject prefab) {
		// The prefab must carry a ShotBase, which supplies the count, delay, shot type and range.
		ShotBase shotBase = prefab.GetComponent<ShotBase> ();
		int shotCount = shotBase.ShotCount ();
		float shotDelay = shotBase.ShotDelay ();
	
		GameObject target = null;

		// The position is recomputed for each shot, so a moving unit moves its shots too.
		// RECOVERY_INSTANT targets the unit itself. SELECT_ONE and DASH end the whole burst when
		// no target is found; other types fire even with a null target.
		for (int i=0; i<shotCount; ++i) {
			Vector3 shotPos = GetShotPos();
			if(shotBase.GetShotType() == GameType.E_ShotType.RECOVERY_INSTANT) {
				target = gameObject;
			}
			else if(shotBase.GetShotType() == GameType.E_ShotType.SELECT_ONE || shotBase.GetShotType() == GameType.E_ShotType.DASH) {
				target = CheckCollisionOne(shotPos, shotBase.shotRange, shotBase.IsRandomTarget());
				if(target == null) {
					yield break;
				}
			}
			else {
				target = CheckCollisionOne(shotPos, shotBase.shotRange, shotBase.IsRandomTarget());
			}

			GameObject shot = CreateShot (prefab);
			if (shot != null) {
				StartShotEffect(prefab);

				shot.transform.position = shotPos;
				ShotBase cShot = shot.GetComponent<ShotBase> ();
				cShot.attackStyle = attackStyle;
				cShot.Fire (this, target);

				// The wait comes only between shots, not after the last one. For example, count 3
				// with delay 0.2 fires at 0, 0.2 and 0.4 seconds.
				if(i < (shotCount-1)) {
					yield return new WaitForSeconds (shotDelay);
				}
			}
		}
	}

	/// <summary>
	/// A normal attack fires from pos_shot. A skill fires from pos_shot_skill, falling back to
	/// pos_shot. Any other style fires from pos_center.
	/// </summary>
	private Vector3 GetShotPos() {
		Vector3 shotPos;
		if (attackStyle == GameType.E_AttackStyle.ATTACK_NORMAL)
			shotPos = pos_shot.position;
		else if (attackStyle == GameType.E_AttackStyle.ATTACK_SKILL) {
			if (pos_shot_skill != null)
				shotPos = pos_shot_skill.position;
			else
				shotPos = pos_shot.position;
		}
		else
			shotPos = pos_center.position;
		return shotPos;
	}

	/// <summary>
	/// Parents the new shot under the shot layer and resets its position and scale. AttackShot then
	/// sets the real world position.
	/// </summary>
	private GameObject CreateShot(GameObject prefab) {
		if (prefab == null)
			return null;

		GameObject shot = Instantiate (prefab) as GameObject;
		shot.transform.parent = gm.shotLayer.transform;
		shot.transform.position = Vector3.zero;
		shot.transform.localScale = Vector3.one;

		return shot;
	}


	/// <summary>
	/// Uses CustomColor when present. Otherwise it writes the shader colours through
	/// render.material, which gives this renderer its own material instance.
	/// </summary>
	protected void OriginColor() {
		if (customColor != null) {
			customColor.SetOriginColor();
		} else {
            render.material.SetColor("_MultColor", Color.white);
            render.material.SetColor("_AddColor", Color.clear);
		}
	}

	/// <summary>
	/// Sets a white multiply colour and a white add colour with zero alpha, through CustomColor
	/// when present or directly on the material otherwise.
	/// </summary>
	protected void DamagedColor() {

		if (customColor != null) {
			customColor.SetMultiColor(Color.white);

			Color c = Color.white;
			c.a = 0;
			customColor.SetAddColor (c);
		} else { 
			Color c = Color.white;
			c.a = 0;
			render.material.SetColor("_MultColor", Color.white);
			render.material.SetColor("_AddColor", c);
		}
	}

	/// <summary>
	/// Writes straight to the material even when CustomColor exists. LateUpdate repeats it on every
	/// frame after death.
	/// </summary>
	protected void DeadColor() {
		Color c = Color.grey;
		c.a = 0;
		render.material.SetColor("_AddColor", c);
	}

	/// <summary>
	/// The point is a signed change: negative values are damage and start the flash, positive
	/// values heal. Health is capped at the maximum and floored at 0; for example, 30 health with
	/// -50 ends at 0, marks the unit dead and starts a knockdown of height 0.5, distance 1 and time
	/// 0.5. Both the unit's gauge and the UI manager's monster gauge are then refreshed.
	/// </summary>
	public virtual void SetHealthPoint(long point) {
		if (point < 0) {
			isDamageColor = true;
		}
		prevHealthPoint = unitData.HealthPoint;
		unitData.HealthPoint += (int)point;
		if (unitData.HealthPoint > unitData.MaxHealthPoint)
			unitData.HealthPoint = unitData.MaxHealthPoint;

		if (unitData.HealthPoint <= 0) {
			isDead = true;
            unitData.HealthPoint = 0;
			SetDieKnockdown(0.5f, 1f, 0.5f);
		}

		CalcHpGage ();
		if (gm.um != null)
			gm.um.CalcMonHpGage (this);
	}

	/// <summary>
	/// 크리티컬 여부 판단.
	/// </summary>
	public bool IsHitedCritical(float rate) {
		// Random.Range with integers yields 0 to 99, so a rate of 25 succeeds for 25 of 100
		// values, about 25%. A rate of 0 or less never succeeds; 100 or more always does.
		int value = UnityEngine.Random.Range (0, 100);
		if (value < rate) {
			return true;
		}
		return false;
	}

	public void HitedAni() {
		// The hit clip is skipped during an attack, at zero health, or while a reaction is already
		// active. CoHitedAniFinish, invoked by name after 0.2 seconds, clears the flag.
		if (!AniIsPlaying(clip_name_attack)) {
			if (unitType == GameType.E_UnitType.MONSTER) {
				if(unitData.HealthPoint > 0 && !bHitedAni) {
					bHitedAni = true;
					AniPlay(clip_name_hited);
					Invoke("CoHitedAniFinish", 0.2f);
				}					
			} else {
				if(unitData.HealthPoint > 0 && !bHitedAni) {
					bHitedAni = true;
					AniPlay(clip_name_hited);
					Invoke("CoHitedAniFinish", 0.2f);
				}					
			}
		}
	}

	private void CoHitedAniFinish() {
		bHitedAni = false;
	}

	/// <summary>
	/// The heal number is shown before the health changes.
	/// </summary>
	public virtual void RecoveryHited(int healPoint) {
		CreateHitedNum (GameType.HitedType.HEAL, healPoint, false);
		SetHealthPoint (healPoint);
	}

	/// <summary>
	/// Applies each HitOptionBase on the shot, in component order, to this unit, crediting the
	/// shot's owner. It stops as soon as one of them kills the unit, so later options are not
	/// applied. The shot must carry a ShotBase.
	/// </summary>
	public virtual void Hited(GameObject shot) {
		HitOptionBase[] hitOptionList = shot.GetComponents<HitOptionBase> ();
		if (hitOptionList == null)
			return;
		
		ShotBase cShot = shot.GetComponent<ShotBase>();

		int len = hitOptionList.Length;
		for (int i=0; i<len; ++i) {
			if(isDead)
				return;

			hitOptionList[i].Hited(this, cShot.owner);
		}
	}

	/// <summary>
	/// 그룹된 유닛들도 영웅의 공격을 받도록 한다.
	/// </summary>
	/// <param name="shot">Shot.</param>
	public void GroupHited(GameObject shot) {
		// Only the BaseUnit children under the "Group" child are hit; this unit itself is not.
		Transform group = transform.Find("Group");
		if (group != null) {
			for (int i = 0; i < group.childCount; ++i) {
				BaseUnit bu = group.GetChild (i).GetComponent<BaseUnit>();
				if (bu != null) {
					bu.Hited (shot);
				}
			}
		}
	}

	/// <summary>
	/// Marks the knockdown, which stops the overlap corrections, and schedules CoDie at time plus
	/// 0.5 (0.5 gives 1.0 s). It disables the BoxCollider2D so probes and linecasts no longer find
	/// the unit; the unit must have one. An existing knockdown object is kept as it is; otherwise a
	/// new one is spawned and run.
	/// </summary>
	public virtual void SetDieKnockdown(float height, float dist, float time) {
		if (snd_die_knockdown != null) {
			NGUITools.PlaySound(snd_die_knockdown, pd.sfxVolume);
		}

		isDieKnockdown = true;

		Invoke ("CoDie", time + 0.5f);

		BoxCollider2D coll = GetComponent<BoxCollider2D> ();
		coll.enabled = false;

		GameObject goKnockdown = GetDebuf (GameType.E_BufState.KNOCKDOWN);
		if (goKnockdown != null)
			return;
		
		goKnockdown = Rsc.Instance(GameType.E_HitOption.KNOCKDOWN.ToString());
		goKnockdown.name = GameType.E_HitOption.KNOCKDOWN.ToString();
		goKnockdown.transform.parent = this.transform;
		Vector3 v = Vector3.zero;
		v.z = -0.001f;
		goKnockdown.transform.localPosition = v;
		HitBufKnockdown kd = goKnockdown.GetComponent<HitBufKnockdown>();
		kd.Run(this, height, dist, 0, time);
	}

	/// <summary>
	/// Plays the game manager's death effect at the unit's position and then calls Die, guarded by
	/// isDeadNoti.
	/// </summary>
	private void CoDie() {
		if (!isDeadNoti) {
			gm.DieEffect (prefab_dieEff, transform.position, direction);
			Die ();
			isDeadNoti = true;
		}
	}

	/// <summary>
	/// Frozen units cannot be stunned. An existing stun is left as it is, so the new time is not
	/// applied. A new stun object is placed at pos_center's x and the HP height, slightly forward.
	/// </summary>
	public void SetStun(float time) {
		GameObject goFreezing = GetDebuf (GameType.E_BufState.FREEZING);
		if (goFreezing != null)
			return;

		GameObject goStun = GetDebuf (GameType.E_BufState.STUN);
		if (goStun == null) {
			float hpLocalPosY = GetHpLocalPosY();

			goStun = Rsc.Instance(GameType.E_HitOption.STUN.ToString());
			goStun.name = GameType.E_HitOption.STUN.ToString();
			goStun.transform.parent = this.transform;
			Vector3 v = Vector3.zero;
			v.x = pos_center.localPosition.x;
			v.y = hpLocalPosY;
			v.z = -0.01f;
			goStun.transform.localPosition = v;
			HitBufStun st = goStun.GetComponent<HitBufStun>();
			st.Run(this, time, 50, unitType.ToString());
		}
	}

	/// <summary>
	/// Pushes the unit back against its facing by damageStep. Fixed objects, scenes other than
	/// gameplay, knocked-down or knocked-back units, and airborne units are not moved. Non-monsters
	/// are not pushed past local x -1; for example, local x -0.95, direction 1 and step 0.1 gives
	/// -1.05, so there is no push.
	/// </summary>
	public void DamagedStep() {
		if (unitType2 == GameType.E_UnitType2.FIXED_OBJECT) {
			return;
		}

		if (gm.sceneType == GameType.E_SceneType.GAME_PLAY) {
			GameObject goKnockdown = GetDebuf (GameType.E_BufState.KNOCKDOWN);
			if (goKnockdown != null) {
				return;
			}

			GameObject goKnockback = GetDebuf(GameType.E_BufState.KNOCKBACK);
			if (goKnockback != null) {
				return;
			}

			if (!isAir) {
				if (unitType == GameType.E_UnitType.MONSTER) {
					transform.Translate (-(direction * damageStep), 0, 0);
				} else {
					if(transform.localPosition.x - (direction * damageStep) < -1) {
						return;
					}

					transform.Translate (-(direction * damageStep), 0, 0);
				}
			}
		}
	}

	/// <summary>
	/// Reuses a pooled label or instantiates a new one. Its y comes from GetHpLocalPosY and it sits
	/// 0.5 toward the camera. The value 0 is passed as the number.
	/// </summary>
	public void CreateMiss() {
		if (pd.isAloneMode)		//혼자하기 모드
			return;
		
		string resName = "MissLabel";
		GameObject miss = gm.pool.Load (resName);
		if (miss == null) {
			miss = Rsc.Instance (resName);
			miss.name = resName;
		}
		if (miss != null) {
			float hpLocalPosY = GetHpLocalPosY();
			
			float position_z = -0.5f;
			Vector3 v = transform.position;
			v.y = hpLocalPosY;
			v.z = v.z + position_z;

			miss.transform.parent = gm.actingLayer.transform;
			miss.transform.position = v;
			HitedLabel hitedLabel = miss.transform.GetComponent <HitedLabel>();
			hitedLabel.unitType = unitType;
			hitedLabel.SetData(gm, 0, Color.white, Color.white);
			hitedLabel.Show(direction);
		}	
	}

	/// <summary>
	/// Critical damage is cyan. Damage on a monster uses the two byte-defined colours; damage on
	/// other units is red. Heals are green.
	/// </summary>
	public void CreateHitedNum(GameType.HitedType type, long n, bool bCri) {
		if (pd.isAloneMode)		//혼자하기 모드
			return;

		string resName = "HitedLabel";
		Color color, shadowColor;
		if (type == GameType.HitedType.DAMAGE) {
			if (bCri) {
				color = Color.cyan;
				shadowColor = Color.cyan;
			} else if (unitType == GameType.E_UnitType.MONSTER) {
				color = new Color32((byte)255, (byte)231, (byte)133, (byte)255);
				shadowColor = new Color32((byte)255, (byte)137, (byte)30, (byte)255);
			} else {
				color = Color.red;
				shadowColor = Color.red;
			}
		} else {
			color = Color.green;
			shadowColor = Color.green;
		}

		GameObject hitedNum = gm.pool.Load (resName);
		if (hitedNum == null) {
			hitedNum = Rsc.Instance (resName);
			hitedNum.name = resName;
		}		
		if (hitedNum != null) {
			float hpLocalPosY = GetHpLocalPosY();


			float position_z = -0.5f;

			// Size grows with the number. For example, a non-critical 7200 falls in the 5000 band
			// and is drawn at 1.5. Criticals are drawn at 3 and pulled further forward, to -1.
			if (type == GameType.HitedType.HEAL) {
				hitedNum.transform.localScale = Vector3.one;
			}
			else if (bCri) {
				hitedNum.transform.localScale = Vector3.one * 3;
				position_z = -1f;
			}
			else if(n >= 10000) {
				hitedNum.transform.localScale = Vector3.one * 2;
			}
			else if(n >= 5000) {
				hitedNum.transform.localScale = Vector3.one * 1.5f;
			}			
			else if(n >= 1000) {
				hitedNum.transform.localScale = Vector3.one * 1.2f;
			}
			else {
				hitedNum.transform.localScale = Vector3.one;
			}

			Vector3 v = transform.position;
			v.y = hpLocalPosY;
			v.z = v.z + position_z;

			hitedNum.transform.parent = gm.actingLayer.transform;
			hitedNum.transform.position = v;

			HitedLabel hitedLabel = hitedNum.transform.GetComponent <HitedLabel>();
			hitedLabel.unitType = unitType;
			hitedLabel.SetData(gm, n, color, shadowColor);
			hitedLabel.Show(direction);
		}
	}
	
	/// <summary>
	/// Decrements the summon count for summoned units, notifies the camp, and zeroes health. Unless
	/// the body is kept, it spawns three meat pieces and blood and destroys the object.
	/// </summary>
	public void Die() {
		if (isSummon) {
			gm.summonMonCount--;
		}

		if (camp != null) {
			camp.UnitDead (gameObject);
		}
		
		unitData.HealthPoint = 0;
		isDead = true;

		if (!isKeepBody) {
			CreateMeat(3);
			CreateBlood ();

			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Only spawns the remains and destroys the object. It neither notifies the camp, changes the
	/// summon count nor sets isDead.
	/// </summary>
	public void DieBomb() {
		if (!isKeepBody) {
			CreateMeat(3);
			CreateBlood ();

			Destroy (gameObject);
		}
	}

	/// <summary>
	/// Reuses a pooled "Blood" object or instantiates one, then shows it at the unit's position on
	/// the acting layer.
	/// </summary>
	public void CreateBlood() {
		if (pd.isAloneMode)		//혼자하기 모드
			return;
		
		string resName = "Blood";
		GameObject blood = gm.pool.Load (resName);
		if (blood == null) {
			blood = Rsc.Instance (resName);
			blood.name = resName;
		}
		if (blood != null) {
			blood.transform.parent = gm.actingLayer.transform;
			blood.transform.position = transform.position;
			
			Blood ble = blood.GetComponent<Blood>();
			ble.Show();
		}	
	}

	/// <summary>
	/// All pieces spawn at the same point, 0.4 to the right of pos_center and slightly forward,
	/// reusing pooled objects when available.
	/// </summary>
	public void CreateMeat(int count) {
		if (pd.isAloneMode)		//혼자하기 모드
			return;
		
		string resName = "MeatPiece";
		
		for(int i=0; i<count; ++i) {
			
			GameObject go_meat = gm.pool.Load (resName);
			if (go_meat == null) {
				go_meat = Rsc.Instance (resName);
				go_meat.name = resName;
			}
			if (go_meat != null) {
				go_meat.transform.parent = gm.actingLayer.transform;
				Vector3 v = Vector3.zero;
				v.x = pos_center.position.x+0.4f;
				v.y = pos_center.position.y;
				v.z = pos_center.position.z-0.01f;
				go_meat.transform.position = v;
				
				MeatPiece mp = go_meat.GetComponent<MeatPiece>();
				mp.Show();
			}
		}
	}

	/// <summary>
	/// Scales the debuff so its sprite height matches the unit's scaled sprite height. For example,
	/// unit bounds of 2 at y scale 1.5 give 3; against a debuff sprite height of 1.5 the scale is
	/// 2. The x scale is mirrored by direction.
	/// </summary>
	public virtual void SetDebufScale(GameObject go, HitBuf hitBuf) {
		Vector2 spSize;
		Vector2 spSize2;

		spSize = (Vector2)hitBuf.animator.Sprite.CurrentSprite.GetBounds().size;
		spSize2 = (Vector2)animator.Sprite.CurrentSprite.GetBounds().size;
		spSize2.y *= animator.Sprite.scale.y;
		
		float scale = (spSize2.y / spSize.y);

		Vector3 v = go.transform.localScale;
		v.x = direction * scale;
		v.y = scale;
		go.transform.localScale = v;
	}


	/// <summary>
	/// The fill is health over maximum, with negative values and NaN (0 over 0) clamped to 0. The
	/// clip rect x is -(1 - percent), so 40% gives -0.6. The bar appears on a change and hides 3
	/// seconds after the first change, and further changes within that window do not extend it.
	/// </summary>
	protected virtual void CalcHpGage () {
		
		if (hpBar != null) {
			float percent = 0;
			if (unitType == GameType.E_UnitType.MONSTER) {
				percent = (float)unitData.HealthPoint / unitData.MaxHealthPoint;
			} else {
				percent = (float)unitData.HealthPoint / unitData.MaxHealthPoint;
			}
			
			if (percent < 0 || float.IsNaN(percent)) {
				percent = 0;
			}
			
			Rect clipRect = spr_hp_fg.ClipRect;
			
			clipRect.x = -(1 - percent);
			spr_hp_fg.ClipRect = clipRect;
			
			
			
			if (!isShownHpBar) {
				isShownHpBar = true;
				hpBar.SetActive (true);
				Invoke ("CoHideHpBar", 3f);
			}
		}
	}

	private void CoHideHpBar() {
		isShownHpBar = false;
		hpBar.SetActive (false);
	}

	/// <summary>
	/// Effect툴에서 생성된 애니메이션을 사용할 경우(플레이중 동작을 수행시키는 경우)
	/// scale값을 수정하면 애니메이션 프레임 별로 세팅된 scale값에 의해서 이펙트 크기가 변경 된다.
	/// 이를 방지하기 위해 Protagonist붙어 있는 animator모듈을 직접 직접 사용한다. 
	/// </summary>
	public Transform GetAnimation() {
		// Prefers the bone animation's transform and falls back to the tk2d animator's, which must
		// exist in that case.
		if (bone_animation != null)
			return bone_animation.transform;
		
		return animator.transform;
	}

	#region Animation Event 관려 부분
	public virtual void AnimationEventTriggered(tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame) {
		// Forwards the clip name for every event frame, whatever the frame number.
		AnimationTrigger (clip.name);
		
	}	
	
	//클립에서 이벤트를 호출 했을때 공격 클립이면 샷을 발사한다.
	protected void AnimationTrigger(string clipName) {
		// Each event frame in the attack clip starts a separate AttackShot, so a clip with two
		// event frames fires two bursts.
		if (clipName == clip_name_attack && prefab_curShot != null)
			StartCoroutine(AttackShot (prefab_curShot));
		
	}

	//애니메이션 실행이 끝났을 때 자동 호출됨(tk2d 에니매이션)
	public virtual void AnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip){
	}


	#endregion

	#region 충돌 체크 관련.
	/// <summary>
	/// 타겟이 충돌 했는지 체크한다.
	/// </summary>
	public GameObject IsCollision() {
		// The probe starts at the collider's front edge, (half width + offset) times direction
		// from the unit; with half width 0.5 facing -1, that is 0.5 to the left. It then casts
		// 0.05 ahead.
		float dist = (coll2d.bounds.size.x * 0.5f + coll2d.offset.x) * direction;
		Vector3 v = transform.position;
		v.x += dist;
		GameObject goTarget = StopCollision (v, 0.05f, (int)targetLayer);
		return goTarget;
	}

	/// <summary>
	/// 타겟이 충돌 했는지 체크한다. 충돌시 멈춘다.
	/// </summary>
	public bool IsStop() {
		// A two-phase stop check. The short stop-range ray detects contact and switches to the
		// shot-range ray from pos_shot. The unit stays stopped while anything is within shotRange,
		// and returns to the stop-range ray when nothing is.
		if (bStopRangeCheck) {
			float dist = (coll2d.bounds.size.x * 0.5f + coll2d.offset.x) * direction;
			Vector3 v = transform.position;
			v.x += dist;
			GameObject goTarget = StopCollision (v, stopRange, (int)targetLayer);
			if (goTarget != null) {
				bStopRangeCheck = false;
				return true;
			}
		}
		else {
			Vector3 v = pos_shot.position;

			GameObject goTarget = StopCollision (v, shotRange, (int)targetLayer);
			if (goTarget != null) {
				return true;
			}
			bStopRangeCheck = true;
		}
		
		return false;
	}
	/// <summary>
	/// Returns only the first collider hit on the target layer, casting right or left according to
	/// the sign of direction.
	/// </summary>
	public GameObject StopCollision(Vector3 originPos, float range, int layerTarget) {
		GameObject go = null;

		RaycastHit2D hit = Physics2D.Raycast(originPos, Vector2.right * direction, range, layerTarget);
		if (hit.collider != null) {
			go = hit.collider.gameObject;
		}

		return go;
	}

	/// <summary>
	/// 한개의 타겟만 찾아서 저장하지만 전체 RaycastHit2D배열을 만들기 때문에 Monster개체가 많아지면 부하가 많이 걸림.(일단 적팀 타겟 가져오는 곳에서만 사용)
	/// </summary>
	protected GameObject CheckCollisionOne(Vector3 originPos, float range, bool isRandom) {
		// Collects every target-layer collider on the line from the origin out to range in the
		// facing direction. It returns either a random one or the first entry in the returned
		// array, and null when the array is empty.
		GameObject goTarget = null;

		RaycastHit2D[] hits = Physics2D.LinecastAll(originPos, originPos+ Vector3.right * direction * range, (int)targetLayer);
		int count = hits.Length;
		if (count > 0) {
			if (isRandom) {
				int r = UnityEngine.Random.Range(0, count);
				goTarget = hits[r].collider.gameObject;
			}
            else {
				goTarget = hits[0].collider.gameObject;
			}
		}
		
		return goTarget;
	}
	#endregion

	#region 애니매이션에 대한 함수
	/// <summary>
	/// The tk2d animator takes priority. A bone animation plays only clips it actually has, and an
	/// unknown clip is ignored.
	/// </summary>
	public virtual void AniPlay(string clipName) {
		if (animator != null) {
			animator.Play (clipName);
		} else if (bone_animation != null && bone_animation.GetAnimationClipIndex(clipName) >= 0) {
			bone_animation.Play (clipName);
		}
	}

	/// <summary>
	/// Returns false when the unit has neither animator.
	/// </summary>
	public virtual bool AniIsPlaying(string clipName) {
		if (animator != null) {
			return animator.IsPlaying (clipName);
		} else if (bone_animation != null) {
			return bone_animation.IsPlaying (clipName);
		}

		return false;
	}

	public virtual void AniStop() {
		if (animator != null) {
			animator.Stop ();
		}
		else if (bone_animation != null) {
			bone_animation.Stop ();
		}
	}
	#endregion

	/// <summary>
	/// Uses the same clip-rect fill as CalcHpGage with curSpTime over maxSpTime, clamping negative
	/// values and NaN (0 over 0) to 0. It updates only when a standalone SP bar exists.
	/// </summary>
	protected void CalcSpGage() {		
		if (spBar != null) {
			float percent = curSpTime/maxSpTime;
			if (percent < 0 || float.IsNaN(percent)) {
				percent = 0;
			}
			
			Rect clipRect = spr_sp_fg.ClipRect;
			
			clipRect.x = -(1 - percent);
			spr_sp_fg.ClipRect = clipRect;
		}
	}
}
