/*
 * Confirmation popup that shows the equipment message when Open receives POP_EQUIP and the friend
 * message for any other state. It remembers the requesting object and, on Yes, sends that object a
 * Disassemble message before closing. gd.isSinglePop is true while it is active.
 */
using UnityEngine;

public class PopHighGrade : PopSubBase
{
    public GameObject equip;
    public GameObject friend;

    GameObject owner;

    GameData gd = GameData.GetInstance();

    //아이템 하이그레이드
    public void Open( GameObject go, GameType.E_PopupState s )
    {
        owner = go;
        if( s == GameType.E_PopupState.POP_EQUIP )
        {
            equip.SetActive( true );
            friend.SetActive( false );
        }
        else
        {
            equip.SetActive( false );
            friend.SetActive( true );
        }

        base.gameObject.SetActive( true );
    }

    void OnEnable()
    {
        gd.isSinglePop = true;
    }

    void OnDisable()
    {
        gd.isSinglePop = false;
    }

    public void OnClickYes()
    {
        //항상 다른함수로 센드해준다
        owner.SendMessage( "Disassemble", SendMessageOptions.DontRequireReceiver );

        Close();
    }

    public void OnClickNo()
    {
        Close();
    }
}
