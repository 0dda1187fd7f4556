/*
 * Base for ordinary popups: the back key closes the active popup through OnClickClose unless a
 * tutorial or dialog is running or a sub-popup is open, and closing tells the popup manager before
 * hiding the object.
 */
using UnityEngine;
using DG.Tweening;

//일반 팝업 베이스 클래스
public abstract class PopBase : MonoBehaviour {
	public MainScene main;

    GameData gd = GameData.GetInstance();

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))     //Back키
        {
            if (gd.isTutor || main.dialogSystem.gameObject.activeSelf) {
                return;
            }

            if (gameObject.activeSelf && main.cPopMan.popSubState == GameType.E_PopupSubState.POP_NONE) {
                OnClickClose();
            }
        }
    }

    //팝업 메이킹
    public abstract void Make();

    //팝업 닫기 기본 버튼 핸들러
    public void OnClickClose () {
        main.cPopMan.ClosePopup();

        gameObject.SetActive(false);
    }
}
