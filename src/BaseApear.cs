/*
 * Base for a unit's entrance animation. Subclasses implement Play and Stop, and this class finds
 * the owner unit and the game manager in Awake and spawns the start and end effects. Awake
 * schedules CoFinish after maxApearTime, which forces Play on an entrance that no trigger has
 * started within five seconds. Each subclass's Play returns early once bStarted is set, so the
 * forced call does nothing if the entrance already ran.
 */
using UnityEngine;

public abstract class BaseApear : MonoBehaviour
{
    public bool playOnStart;
    public float actionDistance = 2f;
    public string clip_name = "idle";
    public GameObject prefab_startEffect;
    public GameObject prefab_endEffect;

    protected GameManager gm;
    protected BaseUnit owner;

    protected bool bStarted;
    protected bool bStoped;

    protected GameObject stopTarget;

    private float maxApearTime = 5f;//강제로 등장연출 종료를 위한 타임

    PersistData pd = PersistData.GetInstance();

    void Awake()
    {
        var obj = GameObject.Find("GameManager");
        if (obj != null)
            gm = obj.GetComponent<GameManager>();

        owner = this.GetComponent<BaseUnit>();
        
        Invoke("CoFinish", maxApearTime);
    }

    void CoFinish()
    {
        Play();
        bStarted = true;
    }

    public abstract void Play();
    public abstract void Stop();

    public void PlayEffect(GameObject prefab)
    {
        if (prefab == null)
            return;
        
        /// 모험 전용 모드에서는 이팩트 연출을 생략 한다
        if (pd.isAloneMode == true)
            return;

        // Only the prefab's children are cloned, not its root. Each clone is parented to this unit
        // at the child's local position, with z set to -0.01.
        int count = prefab.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform item = prefab.transform.GetChild(i);
            if (item != null)
            {
                GameObject obj = GameObject.Instantiate(item.gameObject) as GameObject;
                obj.transform.parent = this.transform;

                Vector3 pos = item.localPosition;
                pos.z = -0.01f;
                obj.transform.localPosition = pos;

                obj.SetActive(true);

                tk2dSpriteAnimator anim = obj.GetComponent<tk2dSpriteAnimator>();
                if(anim != null)
                {
                    // Hooking completion makes each animated clone destroy itself after one
                    // playthrough.
                    anim.AnimationCompleted = EffectCompleted;
                    anim.Play();
                }
            }           
        } 
    }
    private void EffectCompleted(tk2dSpriteAnimator anm, tk2dSpriteAnimationClip clip)
    {
        Destroy(anm.gameObject);
    } 
}
