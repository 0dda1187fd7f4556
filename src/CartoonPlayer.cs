/*
 * Steps through a sequence of cut objects one click at a time, raising the shared isSinglePop flag
 * while active and notifying the main scene once the last cut has been passed.
 */
using UnityEngine;

public class CartoonPlayer : MonoBehaviour {
    public MainScene main;

    public GameObject[] cutList;

    int curIdx;

    GameData gd = GameData.GetInstance();

    bool isPlaying;

    void OnEnable()
    {
        gd.isSinglePop = true;

        curIdx = 0;
        cutList[curIdx].SetActive(true);
    }

    void OnDisable()
    {
        gd.isSinglePop = false;
    }

    public void OnClick()
    {
        if (isPlaying) {
            return;
        }

        // With three cuts, clicks one and two reveal cuts 1 and 2 on top of the earlier ones,
        // which stay active; click three reaches index 3 and finishes.
        curIdx++;
        if (curIdx >= cutList.Length) {
            DisableCut();
            gameObject.SetActive(false);

            main.FinishCartoon();
            return;
        }
        else {
            cutList[curIdx].SetActive(true);
        }

        isPlaying = true;
        Invoke("CoFinish", 0.5f);
    }

    void CoFinish()
    {
        isPlaying = false;
    }

    void DisableCut()
    {
        for(int i=0; i<cutList.Length; i++) {
            cutList[i].SetActive(false);
        }
    }
}
