/*
 * Runs a scene transition in two modes: LoadLevel shows a loading screen with a background texture
 * and random tip text, while LoadFade shows only a fade overlay. Each entry point sets its fields
 * before activating the object, because OnEnable reads them to pick the mode and start a fade-in
 * tween. When that tween completes, OnComplete waits minTime seconds if set, then LoadScene frees
 * unused assets and starts the async load whose progress Update draws.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Loading : MonoBehaviour
{
    public GameObject loading;
    public GameObject fade;
    public UISprite spr_fade;

    public UITexture spr_bg;
    public Texture[] bg_list;

    public UILabel txt_desc;

    public UITexture spr_fg;

    GameData gd = GameData.GetInstance();

    public float time = 0.5f;
    string sceneName;

    bool bFade;

    AsyncOperation aop;
    float minTime;

    bool isCustom;
    int bgIdx;

    void Update()
    {
        if (aop != null) {
            // AsyncOperation.progress stops at 0.9 until the scene activates, so adding 0.1 lets
            // the bar reach full; at progress 0.45 it shows 0.55.
            spr_fg.fillAmount = aop.progress + 0.1f;
        }
    }

    void OnEnable()
    {
        if (bFade) {
            Color cc = spr_fade.color;
            cc.a = 0f;
            spr_fade.color = cc;

            DOTween.ToAlpha(() => {
                return spr_fade.color;
            }, x => {
                spr_fade.color = x;
            }, 1.0f, time).OnComplete(OnComplete);
        }
        else {
            // A custom load uses the caller's background index; otherwise one of bg_list is picked
            // at random.
            int randomBg = isCustom ? bgIdx : Random.Range(0, bg_list.Length);
            spr_bg.mainTexture = bg_list[randomBg];

            int randomTxt = Random.Range(0, gd.loadingTextDBList.Count);
            gd.SetStringLanguage(txt_desc, gd.GetLoadingText(randomTxt));

            Color cc = spr_bg.color;
            cc.a = 0f;
            spr_bg.color = cc;

            DOTween.ToAlpha(() => {
                return spr_bg.color;
            }, x => {
                spr_bg.color = x;
            }, 1.0f, time).OnComplete(OnComplete);
        }
    }

    void OnComplete()
    {
        if (minTime != 0) {
            Invoke("LoadScene", minTime);
        }
        else {
            LoadScene();
        }
    }

    void LoadScene()
    {
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        aop = SceneManager.LoadSceneAsync(sceneName);
    }

	//씬 이름으로 검색해서 로딩
	public void LoadLevel (string name) {
        minTime = 0;
        isCustom = false;
        // Clearing aop stops Update from drawing a previous load's progress until LoadScene starts
        // a new one.
        aop = null;
        bFade = false;

        sceneName = name;

        loading.SetActive(true);
        fade.SetActive(false);

        gameObject.SetActive(true);
	}

    /// <summary>
    /// The time argument becomes the extra wait before loading starts, not the fade duration held
    /// in the time field.
    /// </summary>
    public void LoadLevel(string name, int idx, float time=0)
    {
        minTime = time;
        isCustom = true;
        bgIdx = idx;
        aop = null;
        bFade = false;

        sceneName = name;

        loading.SetActive(true);
        fade.SetActive(false);

        gameObject.SetActive(true);
    }

    public void LoadFade(string name)
    {
        bFade = true;

        sceneName = name;

        loading.SetActive(false);
        fade.SetActive(true);

        gameObject.SetActive(true);
    }
}
