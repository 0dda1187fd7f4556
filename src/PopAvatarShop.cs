/*
 * Runs the avatar shop list inside the parent equipment popup. Make fills the fixed pool of slot
 * children from avatarShopDBList, hiding entries that do not match the parent's current tab and
 * marking products the player already owns. Clicking a slot previews its avatar pieces on the
 * parent's costume and, for a pack, shows the pack name and piece icons. Slot child order, slot
 * names and list order must line up, because slot i shows entry i and a click parses the index
 * back out of the slot name. Disabling the shop restores the equipped slot view and clears the
 * preview.
 */
using UnityEngine;
using SmoothMoves;


public class PopAvatarShop: MonoBehaviour
{
    public PopEquip cParent;
    public Transform contents;
    public GameObject equipedSlot;
    public UIScrollView scrollview;
    public UIGrid cGrid;
    public GameObject optionInfoPack;
    public UISprite[] spr_iconList;
    public UILabel txt_name_pack;

    private int curIndex;
    GameData gd = GameData.GetInstance();
     
    void OnDisable()
    {
        equipedSlot.SetActive(true);
        optionInfoPack.SetActive(false);

        cParent.ResetCostume();
    }

    public void Make()
    {
        for (int i = 0; i<contents.childCount; i++) {
            Transform slot = contents.GetChild(i);
            // Children beyond the shop list are hidden; with 10 children and 7 entries, slots 7 to
            // 9 are turned off.
            if (i < gd.avatarShopDBList.Count) {
                AvatarShopDB sdb = gd.avatarShopDBList[i];
                AvatarShopItem item = slot.GetComponent<AvatarShopItem>();
                item.gameObject.SetActive(true);

                // Only SaleType 1 entries get a piece type from their ID prefix; every other sale
                // type keeps ALL and so shows under every tab.
                GameType.E_EquipType avatarType = GameType.E_EquipType.ALL;
                if (sdb.SaleType == 1) {
                  avatarType = GetAvatarType(sdb.AvatarId);
                }

                // On the ALL tab, or for an untyped product, the slot is shown with its ownership
                // flag.
                if (cParent.curTapType == GameType.E_EquipType.ALL || avatarType == GameType.E_EquipType.ALL) {
                    if (cParent.IsOwnAvatarProduct(sdb)) {
                        item.SetData(sdb, true);
                    }
                    else {
                        item.SetData(sdb, false);
                    }
                }
                else {
                    // A typed product is hidden when its type differs from the selected tab; a tab
                    // value other than these four hides nothing.
                    if (cParent.curTapType == GameType.E_EquipType.WEAPON) {
                        if (avatarType != GameType.E_EquipType.WEAPON) {
                            item.gameObject.SetActive(false);
                            continue;
                        }
                    } else if (cParent.curTapType == GameType.E_EquipType.SUB) {
                        if (avatarType != GameType.E_EquipType.SUB) {
                            item.gameObject.SetActive(false);
                            continue;
                        }
                    } else if (cParent.curTapType == GameType.E_EquipType.HELM) {
                        if (avatarType != GameType.E_EquipType.HELM) {
                            item.gameObject.SetActive(false);
                            continue;
                        }
                    } else if (cParent.curTapType == GameType.E_EquipType.ARMOR) {
                        if (avatarType != GameType.E_EquipType.ARMOR) {
                            item.gameObject.SetActive(false);
                            continue;
                        }
                    }

                    if (cParent.IsOwnAvatarProduct(sdb)) {
                        item.SetData(sdb, true);
                    }
                    else {
                        item.SetData(sdb, false);
                    }
                }
            }
            else {
                slot.gameObject.SetActive(false);
            }
        }

        cParent.txt_total.text = contents.childCount.ToString();
        // The grid is repositioned and the scroll view reset only after every slot's visibility is
        // settled, so the layout reflects the filtered list.
        cGrid.Reposition();
        scrollview.ResetPosition();
    }

    /// <summary>
    /// Maps an ID prefix to a piece type, for example "WS_…" to SUB and "H_…" to HELM; an ID with
    /// none of the four prefixes returns ALL. "WS_" never matches "W_", so the check order does not
    /// matter.
    /// </summary>
    private GameType.E_EquipType GetAvatarType(string uid)
    {
        if (uid.StartsWith("W_")) {
          return GameType.E_EquipType.WEAPON;
        } else if (uid.StartsWith("WS_")) {
          return GameType.E_EquipType.SUB;
        } else if (uid.StartsWith("H_")) {
          return GameType.E_EquipType.HELM;
        } else if (uid.StartsWith("A_")) {
          return GameType.E_EquipType.ARMOR;
        } else  {
          return GameType.E_EquipType.ALL;
        }
    }

    /// <summary>
    /// go.name must be "Slot_" followed by an integer, for example "Slot_12" gives index 12;
    /// int.Parse throws on any other remainder, and the index is used directly on avatarShopDBList.
    /// </summary>
    public void OnClickSlot(GameObject go)
    {
        //Select UI
        string sStr = go.name.Replace("Slot_", string.Empty);
        int poolId = int.Parse(sStr);
        curIndex = poolId;

        //Set Pre Data
        SetPreCostume(poolId);
        SetInfo();
    }

    private void SetInfo()
    {
        AvatarShopDB sdb = gd.avatarShopDBList[curIndex];
        // SaleType 0 is a pack whose AvatarId lists piece IDs separated by '/'; each piece ID is
        // also the icon's sprite name, so spr_iconList needs at least as many entries as the pack
        // has pieces.
        if (sdb.SaleType == 0) {
            txt_name_pack.text = sdb.Name;
            string[] uIdList = sdb.AvatarId.Split("/"[0]);
            for (int i = 0; i < uIdList.Length; i++) {
                spr_iconList[i].spriteName = uIdList[i];
            }

            optionInfoPack.SetActive(true);
        }
        else {
            optionInfoPack.SetActive(false);
        }

        // The equipped slot stays hidden while a product is selected and comes back in OnDisable.
        equipedSlot.SetActive(false);
    }

    private void SetOption(string avatarId, Transform attr)
    {                
        int[] maxIdxArray = new int[3];
        AvatarDB adb;
        if (avatarId.StartsWith("W_")) {
          adb = gd.avatarWeaponDBList[avatarId];
        } else if (avatarId.StartsWith("WS_")) {
          adb = gd.avatarSubDBList[avatarId];
        } else if (avatarId.StartsWith("H_")) {
          adb = gd.avatarHelmDBList[avatarId];
        } else {
          adb = gd.avatarArmorDBList[avatarId];
        }
        
        int cnt = 0;
        for (int i = 0; i < adb.optionValue.Length; i++) {
            if (adb.optionValue[i] > 0) {
                maxIdxArray[cnt] = i;
                cnt++;
                if (cnt >= 3) {
                    break;
                }
            }
        }

        for (int i = 0; i < 3; i++) {
            Transform slot = attr.Find("Opt_"+i);
            UILabel txt_optName = slot.Find("txt_name").GetComponent<UILabel>();
            UILabel txt_optValue = slot.Find("txt_num").GetComponent<UILabel>();

            if (maxIdxArray[i] == 7) {
                txt_optName.text = "생명력";
            }
            else if (maxIdxArray[i] == 0) {
                txt_optName.text = "공격력";
            }
            else if (maxIdxArray[i] == 6) {
                txt_optName.text = "방어력";
            }
            else if (maxIdxArray[i] == 8) {
                txt_optName.text = "회피율";
            }
            else if (maxIdxArray[i] == 20) {
                txt_optName.text = "공격딜레이감소";
            }
            else if (maxIdxArray[i] == 15) {
                txt_optName.text = "동료생명력";
            }
            else if (maxIdxArray[i] == 13) {
                txt_optName.text = "동료공격력";
            }
            else if (maxIdxArray[i] == 14) {
                txt_optName.text = "동료방어력";
            }
            else if (maxIdxArray[i] == 10) {
                txt_optName.text = "골드획득량";
            }
            else if (maxIdxArray[i] == 17) {
                txt_optName.text = "물약효과";
            }
            else if (maxIdxArray[i] == 9) {
                txt_optName.text = "경험치획득량";
            }
            else if (maxIdxArray[i] == 3) {
                txt_optName.text = "치명타피해";
            }
            else if (maxIdxArray[i] == 1) {
                txt_optName.text = "치명타확률";
            }
            else if (maxIdxArray[i] == 4) {
                txt_optName.text = "스킬피해";
            }
            else if (maxIdxArray[i] == 5) {
                txt_optName.text = "스킬쿨타임감소";
            }


            txt_optValue.text = adb.optionValue[maxIdxArray[i]]+"%";
        }
    }

    private void SetPreCostume(int idx)
    {
        // Clearing the preview first keeps pieces from a previously clicked product off the hero
        // when the new product lacks that piece type.
        cParent.ResetCostume();

        AvatarShopDB sdb = gd.avatarShopDBList[idx];
        string aId = sdb.AvatarId;

        // SaleType 0 lists several piece IDs; any other sale type is handled as one AvatarId with
        // the same prefix routing.
        if (sdb.SaleType == 0) {
            // 팩일 경우 
            string[] aIdList = aId.Split("/"[0]);
            for (int i = 0; i < aIdList.Length; i++) {
                if (aIdList[i].StartsWith("W_")) {
                    cParent.SetCostumeAvatar(aIdList[i], GameType.E_EquipType.WEAPON);
                } else if (aIdList[i].StartsWith("WS_")) {
                    cParent.SetCostumeAvatar(aIdList[i], GameType.E_EquipType.SUB);
                } else if (aIdList[i].StartsWith("H_")) {
                    cParent.SetCostumeAvatar(aIdList[i], GameType.E_EquipType.HELM);
                } else {
                    cParent.SetCostumeAvatar(aIdList[i], GameType.E_EquipType.ARMOR);
                }
            }
        }
        else {
            //단품 
            if (aId.StartsWith("W_")) {
                cParent.SetCostumeAvatar(sdb.AvatarId, GameType.E_EquipType.WEAPON);
            } else if (aId.StartsWith("WS_")) {
                cParent.SetCostumeAvatar(sdb.AvatarId, GameType.E_EquipType.SUB);
            } else if (aId.StartsWith("H_")) {
                cParent.SetCostumeAvatar(sdb.AvatarId, GameType.E_EquipType.HELM);
            } else {
                cParent.SetCostumeAvatar(sdb.AvatarId, GameType.E_EquipType.ARMOR);
            }
        }
    }
}
