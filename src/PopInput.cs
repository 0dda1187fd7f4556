/*
 * Validates a typed hero name and stores it in pd.heroName. While enabled, gd.isSinglePop is true.
 * Online, it shows the connecting overlay, asks the server to check the name and schedules a
 * 5-second timeout, which CancelNoCallbackSendCheckNick must cancel when a reply arrives. Offline,
 * it hands the name straight to MainScene.
 */
using UnityEngine;

public class PopInput : PopSubBase
{
    public MainScene main;
    public UILabel txt_name;
    public UIInput input_name;

    private PersistData pd = PersistData.GetInstance();
    private GameData gd = GameData.GetInstance();

    void OnEnable()
    {
        gd.isSinglePop = true;
        LangMgr.Instance.SetUILabelFont(txt_name);
    }

    void OnDisable()
    {
        gd.isSinglePop = false;
    }

    /// <summary>
    /// Overrides Close with no body, so calling Close leaves this popup open.
    /// </summary>
    public override void Close()
    {
    }

    /// <summary>
    /// Returns true and shows a message at the first character outside ASCII digits and letters,
    /// Hangul syllables, the listed CJK ideograph ranges, Hiragana or Katakana. Spaces and symbols
    /// fail. An empty name passes.
    /// </summary>
    bool IsWrongWord(string name)
    {
        string validWord = string.Empty;
        char ch;

        for (int i = 0; i < name.Length; i++)
        {
            ch = name[i];
            if ((ch >= '0') && (ch <= '9')) //숫자
            {
                validWord += ch;
            }
            else if (((ch >= 'a') && (ch <= 'z')) || ((ch >= 'A') && (ch <= 'Z')))  //영문
            {
                validWord += ch;
            }
            else if ((ch >= 0xAC00) && (ch <= 0xD7AF)) //한글
            {
                validWord += ch;                
            }
            else if ((ch >= 0x2E80 && ch <= 0x2EFF || ch >= 0x3400 && ch <= 0x4DBF || ch >= 0x4E00 && ch <= 0x9FBF || ch >= 0xF900 && ch <= 0xFAFF) )   //일어간체
            {
                validWord += ch;
            }
            else if (ch >= 0x3040 && ch <= 0x309F || (ch >= 0x30A0 && ch <= 0x30FF)) //일어
            {
                validWord += ch;
            }

            else
            {

                main.cLineMsg.SetMsg(gd.GetTxt("TXT_REINPUT_INCLUDE_SPACE"), 1f, 0f);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 입력완료 확인핸들러
    /// </summary>
    public void OnClickConfirm()
    {
        // Submit is called first so the input's current value is committed before it is checked.
        input_name.Submit();

        if ( input_name.value == string.Empty || input_name.value.Length < 2)
        {
            main.cLineMsg.SetMsg(gd.GetTxt("TXT_INPUT_2CHAR_ABOVE"),  1f, 0f);
            return;
        }

        if (IsWrongWord(input_name.value))
        {
            return;
        }
        // The name is stored before the server has checked it.
        pd.heroName = input_name.value;

        if ( PLogger.Instance._isNetwork){
            main.obj_connecting.SetActive(true);
            ClientManager.Instance.SendCheckNick(pd.heroName);
            Invoke("NoCallbackSendCheckNick", 5f);            
        }
        else{
            main.ReceivedHeroName();
        }
    }

    public void CancelNoCallbackSendCheckNick()
    {
        if (IsInvoking("NoCallbackSendCheckNick"))
            CancelInvoke("NoCallbackSendCheckNick");        
    }

    /// <summary>
    /// Runs when the server check has not answered within 5 seconds; it hides the overlay and shows
    /// a localized network error.
    /// </summary>
    public void NoCallbackSendCheckNick()
    {
        main.obj_connecting.SetActive(false);
        main.cLineMsg.SetMsg(  gd.ChangeLanguage("@networkError", false),  1f, 0f);        
    }
}
