/*
 * Keeps at most one popup open. `popupList` is indexed by `E_PopupState`, so its entries must
 * follow that enum's order.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour {
    public GameObject [] popupList;

    public GameObject curPopup { get; set; }
    public GameType.E_PopupState popState { get; set; }
    public GameType.E_PopupSubState popSubState { get; set; }

    public void OpenPopup(GameType.E_PopupState state) {
        popState = state;
        popSubState = GameType.E_PopupSubState.POP_NONE;

        // The current popup is hidden first so that switching never leaves two open.
        if(curPopup != null) {
            curPopup.SetActive(false);            
        }
            
        curPopup = popupList[(int)popState];
        curPopup.SetActive(true);
    }

    /// <summary>
    /// Does nothing when no popup is open; otherwise it also resets the state to `MAIN` with no
    /// sub-state.
    /// </summary>
    public void ClosePopup() {
        if(curPopup != null) {
            curPopup.SetActive(false);
            curPopup = null;

            popSubState = GameType.E_PopupSubState.POP_NONE;
            popState = GameType.E_PopupState.MAIN;
        }
    }
}
