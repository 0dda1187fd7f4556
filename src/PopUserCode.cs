/*
 * Popup for entering a user code. `Close` submits the input and writes its value, with surrounding
 * whitespace trimmed, back into the field and the name label. Disabling the popup returns
 * `PopupManager` to the `MAIN` state.
 */
using UnityEngine;

public class PopUserCode : PopSubBase {
    public MainScene main;

    public UILabel txt_name;
    public UIInput inputField;

    GameData gd = GameData.GetInstance();

    void OnEnable() {
        gd.isSinglePop = true;
    }

    void OnDisable() {
        gd.isSinglePop = false;

        main.cPopMan.popState = GameType.E_PopupState.MAIN;
    }

    public void OnClickOk() {
        Close();
    }

    public override void Close() {
        // The first submit runs only while no `user_code` key is stored in `PlayerPrefs`.
        if (!PlayerPrefs.HasKey("user_code")) {
            if (inputField != null) {
                inputField.Submit();

                txt_name.text = inputField.value;
            }
        } else {
            txt_name.text = inputField.value;
        }

        if (txt_name.text != null && txt_name.text != string.Empty) {
            // An empty trim array makes `Trim` remove whitespace.
            string strName = txt_name.text.Trim(string.Empty.ToCharArray());
        
            inputField.value = strName;
            inputField.Submit();            
        }
        
        this.gameObject.SetActive(false);
    }
}
