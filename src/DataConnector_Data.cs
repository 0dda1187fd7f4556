/*
 * Requests a fixed list of named tables through the inherited GetData coroutine, one coroutine per
 * name. LoadData starts them all in one call without waiting on any of them, so they run side by
 * side under this MonoBehaviour and can finish in any order. Start only writes a log line and does
 * not start any loading itself.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DataConnector_Data : DataConnector
{
    /// <summary>
    /// Unity calls Start once, before this component's first Update. The log line shows which
    /// connector subclass is active.
    /// </summary>
    private void Start()
    {
        Debug.Log("DataConnector_Data");
    }

    /// <summary>
    /// Each StartCoroutine call runs GetData only up to its first yield and then returns, so the
    /// next name is requested without waiting for the previous one. Calling LoadData a second time
    /// would start a second coroutine for every name. Unity stops these coroutines if this
    /// GameObject is deactivated or destroyed.
    /// </summary>
    public override void LoadData()
    {
        // Every call in this method uses the one-argument form of GetData, unlike the text
        // connector, which passes false as a second argument.
        StartCoroutine(GetData("GlobalData"));
        StartCoroutine(GetData("StageAbilityData"));
        StartCoroutine(GetData("StageEntryData"));
        StartCoroutine(GetData("StageWeightData"));
        StartCoroutine(GetData("ChallengeEntryData"));
        StartCoroutine(GetData("ChallengeTierData"));
        StartCoroutine(GetData("GoblinStageEntryData"));
        StartCoroutine(GetData("WaveTypeData"));
        StartCoroutine(GetData("WaveEntryData"));
        StartCoroutine(GetData("MonEntryData"));
        StartCoroutine(GetData("MonExtraEntryData"));
        StartCoroutine(GetData("HeroLevelData"));
        StartCoroutine(GetData("UnitFriendData"));
        StartCoroutine(GetData("UnitMonData"));
        StartCoroutine(GetData("OptionNumData"));
        StartCoroutine(GetData("WeaponOptionData"));
        StartCoroutine(GetData("SubOptionData"));
        StartCoroutine(GetData("HelmOptionData"));
        StartCoroutine(GetData("ArmorOptionData"));
        StartCoroutine(GetData("EnhanceAddOptionData"));
        StartCoroutine(GetData("OptionDescData"));
        StartCoroutine(GetData("EquipWeaponData"));
        StartCoroutine(GetData("EquipSubData"));
        StartCoroutine(GetData("EquipHelmData"));
        StartCoroutine(GetData("EquipArmorData"));
        StartCoroutine(GetData("EquipSetData"));
        StartCoroutine(GetData("EquipEnhanceData"));
        StartCoroutine(GetData("EquipEnhanceCostData"));
        StartCoroutine(GetData("FriendEnhanceData"));
        StartCoroutine(GetData("PubData"));
        StartCoroutine(GetData("MonDropData"));
        StartCoroutine(GetData("BoxRewardData"));
        StartCoroutine(GetData("ShopData"));
        StartCoroutine(GetData("NewShopData"));
        StartCoroutine(GetData("GameSpeedData"));
        StartCoroutine(GetData("ArtifactData"));
        StartCoroutine(GetData("RebirthData"));
        StartCoroutine(GetData("MagicKeyData"));
        StartCoroutine(GetData("MagicData"));
        StartCoroutine(GetData("MaterialData"));
        StartCoroutine(GetData("BoxLockData"));
        StartCoroutine(GetData("RandomBoxData"));

        // These names start in the same pass as the ones above; the blank line has no effect on
        // timing.
        StartCoroutine(GetData("New_StageDropData"));
        StartCoroutine(GetData("New_DungeonDropData"));
        StartCoroutine(GetData("New_RewardData"));
        StartCoroutine(GetData("New_BossDungeonDropData"));
        StartCoroutine(GetData("BoxInfoData"));
        StartCoroutine(GetData("GoldGoblinData"));
        StartCoroutine(GetData("LanguageData"));
    }
}
