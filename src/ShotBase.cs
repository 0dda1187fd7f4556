/*
 * Abstract base for shots. Subclasses implement Fire, PlayShot and OnComplete. The shared helpers
 * read gm, and PlayHitEffect also reads owner, so Fire must set them before any helper runs. Awake
 * caches an optional ShotOptionQuake on the same object for camera shake, PlayHitEffect spawns
 * hit-effect copies under the manager's shot layer, and Free destroys the shot object.
 */
using UnityEngine;

public abstract class ShotBase : MonoBehaviour 
{
	public GameManager              gm;
    public BaseUnit                 owner { get; set; }           // 나를 발사시킨 유닛
	public GameObject				targetUnit { get; set; }      // 공격 타겟
	public Transform				pos_shot;           // 샷의 기준 위치
    public LayerMask                targetLayer { get; set; }     // 나에게 충돌할 레이어 마스크
	public GameObject 				prefab_motionEffect;
	
	//	모션 후 샷이 사라져도 모션을 끝까지 출력하려면 true
	//  샷이 발사되지 않으면 이펙트도 모션도 보이지 않아야 하는 경우 false
	public bool  					fixToCam;
	public GameObject 				prefab_shotEffect;  // 샷 이펙트 프리팹
	public bool  					isShotEffectRotate;
	public GameObject				prefab_hitEffect;  // 타격 이펙트 프리팹
	public bool						isHitEffectRotate;
	public AudioClip                snd_motion;
	public AudioClip                snd_hit;
	public GameType.E_AttackStyle	attackStyle { get; set; }     // 공격 방법
	public abstract GameType.E_ShotType GetShotType();

	protected Vector3	    targetUnitPos;
	public float			shotRange = 0.5f;  // shotLayer.z 의 시작위치

    /// <summary>
    /// Read from the shared PersistData instance when the shot is constructed; it supplies
    /// sfxVolume and isAloneMode to the hit effects.
    /// </summary>
    protected PersistData pd = PersistData.GetInstance();

    private ShotOptionQuake             quake;

    public abstract void Fire(BaseUnit unit, GameObject target);
	
	public abstract void PlayShot();
	
	/// <summary>
	/// Defaults that subclasses may override: one shot, zero delay and no random target.
	/// </summary>
	public virtual int ShotCount()
	{
		return 1;
	}

	public virtual float ShotDelay()
	{
		return 0f;
	}

	public virtual bool IsRandomTarget()
	{
		return false;
	}
	
	public abstract void OnComplete();
	
	void Awake()
    {
		quake = GetComponent<ShotOptionQuake>();
    }
    public void CheckOptionQuake()
    {
        // Shakes only when a ShotOptionQuake component was found in Awake; its count is passed to
        // the manager.
        if(quake != null)
            gm.ShakeCamera(quake.count);
    }
	
	// 타격 이펙트
	// 타격 이펙트의 기준 pivot이 Center인지 아래발바닥인지 상관없이 출력될 수 있도록
	// scale값에 유닛의 방향성을 더해 주었다.
	public void PlayHitEffect(Vector3 pos, float scale) 
	{
        if(snd_hit != null)
        {
            NGUITools.PlaySound(snd_hit, pd.sfxVolume);
        }

        if(pd.isAloneMode)
            return;

        if(prefab_hitEffect != null)
        {
            GameObject eff_object = prefab_hitEffect;

            // A prefab with children is treated as a group: each child is copied on its own and
            // keeps pos.z, while a childless prefab is copied whole with z forced to -3.
            if(prefab_hitEffect.transform.childCount > 0)
            {
                for(int i=0; i<prefab_hitEffect.transform.childCount; i++)
                {
                    Transform trEff = prefab_hitEffect.transform.GetChild(i);
                    if(trEff != null)
                    {
                        eff_object = trEff.gameObject;

                        GameObject go = (GameObject) GameObject.Instantiate(eff_object);
                        go.transform.parent = gm.shotLayer.transform;
                        
                        Vector3 s = go.transform.localScale;
                        // Multiplying by owner.direction mirrors the effect on X; for example,
                        // with direction -1 and scale 1.5 the scale becomes (-1.5, 1.5, 1.5).
                        s.x = owner.direction * scale;  // X축 방향성 유지해주기
                        s.y = scale;
                        s.z = scale;
                        go.transform.localScale = s;
                        
                        Vector3 p = go.transform.position;
                        p.x = pos.x;
                        p.y = pos.y;
                        p.z = pos.z;
                        go.transform.position = p;

                        // Activated explicitly, since a copy of an inactive child would otherwise
                        // stay hidden.
                        go.SetActive(true);

                        if(isHitEffectRotate)
                        {
                            float zRot = Random.Range(0, 360);
                            go.transform.localRotation = Quaternion.Euler(0, 0, zRot);
                        }

                        // 애니메이션 재생
                        tk2dSpriteAnimator anim = go.GetComponent<tk2dSpriteAnimator>();
                        if(anim != null)
                        {
                            // Copies with a tk2d animator destroy themselves when their clip
                            // completes; copies without one are not destroyed by this class.
                            anim.AnimationCompleted = AnimationCompleted;
                            anim.Play();
                        }
                    }
                }
            }
            else
            {
                GameObject go = (GameObject) GameObject.Instantiate(eff_object);
                go.transform.parent = gm.shotLayer.transform;
                
                Vector3 s = go.transform.localScale;
                s.x = owner.direction * scale;  // X축 방향성 유지해주기
                s.y = scale;
                s.z = scale;
                go.transform.localScale = s;
                
                Vector3 p = go.transform.position;
                p.x = pos.x;
                p.y = pos.y;
                p.z = -3f;
                go.transform.position = p;
                
                go.SetActive(true);

                if(isHitEffectRotate)
                {
                    float zRot = Random.Range(0, 360);
                    go.transform.localRotation = Quaternion.Euler(0, 0, zRot);
                }

                // 애니메이션 재생
                tk2dSpriteAnimator anim = go.GetComponent<tk2dSpriteAnimator>();
                if(anim != null)
                {
                    anim.AnimationCompleted = AnimationCompleted;
                    anim.Play();
                }
            }
        }
	}

    public void AnimationCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
    {
        // Completion callback for spawned hit effects; it destroys the effect object whose
        // animation just ended.
        Destroy(anm.gameObject);
    }

    public void Free()
    {
         // Destroys the whole shot object; Recovery_InstantShot calls this at the end of
         // OnComplete.
         GameObject.Destroy(gameObject);
    }
}
