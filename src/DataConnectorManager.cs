/*
 * Drives the load of game tables into GameData when GameData is not yet loaded. Start first reads
 * the avatar table. With local data it then loads tables from a file and marks loading done at
 * once; otherwise it starts both connectors. In the remote case, Update checks each frame until
 * both connectors' pending counts fall to zero, then saves the tables to file and marks loading
 * done. The Set methods are the receivers the connectors reach through SendMessage by sheet name,
 * and each passes the rows to a GameData setter, in all but one case of the same name.
 */
using UnityEngine;
using LitJson;

public class DataConnectorManager : MonoBehaviour
{
    public bool useLocalData;
    private DataConnector_Data connector_data;
    private DataConnector_Text connector_text;
    /// <summary>
    /// Fetched once when the component is created and used by every method below.
    /// </summary>
    GameData gd = GameData.GetInstance();

    void Awake()
    {
		// Both connectors are looked up on this same GameObject, and the remote path in Start and
		// Update needs both to be present.
		connector_data = GetComponent<DataConnector_Data>();
        connector_text = GetComponent<DataConnector_Text>();
    }

	void Start () 
	{
		// Once tables are in GameData, this guard makes any later Start do nothing.
		if(gd.isLoaded == false)
        {
            gd.LoadAvataDB();
            if(useLocalData == true)
            {
                gd.LoadDBFromFile();
                Loaded();
            }
            else
            {
                // Update treats counts at zero or below as finished, so each connector's count
                // must already be raised by the time Update first runs.
                connector_data.LoadData();
                connector_text.LoadData();
            }
        }
    }

    void Update()
    {
        if(useLocalData == false)
        {
            // With counts 3 and 0 nothing happens. When the first connector's last sheet arrives,
            // its count drops to 0 and the tables are saved. After Loaded sets isLoaded this never
            // fires again.
            if(gd.isLoaded == false && connector_data.count <= 0 && connector_text.count <= 0)
            {
                // Tables are written to file only on the remote path, after every requested sheet
                // has arrived.
                gd.SaveDBToFile();
                Loaded();
            }
        }
    }

    void Loaded()
    {
        gd.isLoaded = true;
        Debug.Log("Data Load Complete.");
    }

    /// <summary>
    /// SendMessage finds receivers like this one by "Set" plus the sheet name. Renaming a method
    /// silently stops delivery of that sheet, with no compile error.
    /// </summary>
    public void SetHeroLevelData(JsonData[] datas)
    {
        gd.SetHeroLevelData(datas);
    }

    public void SetShopData(JsonData[] datas)
    {
        gd.SetShopData(datas);
    }

    public void SetNewShopData(JsonData[] datas)
    {
        gd.SetNewShopData(datas);
    }

    public void SetGameSpeedData(JsonData[] datas)
    {
        gd.SetGameSpeedData(datas);
    }

    public void SetGlobalData(JsonData[] datas)
    {
        gd.SetGlobalData(datas);
    }

    public void SetUnitFriendData(JsonData[] datas)
    {
        gd.SetUnitFriendData(datas);
    }

    public void SetUnitMonData(JsonData[] datas)
    {
        gd.SetUnitMonData(datas);
    }

    public void SetOptionNumData(JsonData[] datas)
    {
        gd.SetOptionNumData(datas);
    }

    public void SetWeaponOptionData(JsonData[] datas)
    {
        gd.SetWeaponOptionData(datas);
    }

    public void SetSubOptionData(JsonData[] datas)
    {
        gd.SetSubOptionData(datas);
    }

    public void SetHelmOptionData(JsonData[] datas)
    {
        gd.SetHelmOptionData(datas);
    }

    public void SetArmorOptionData(JsonData[] datas)
    {
        gd.SetArmorOptionData(datas);
    }

    public void SetEnhanceAddOptionData(JsonData[] datas)
    {
        gd.SetEnhanceAddOptionData(datas);
    }

    public void SetOptionDescData(JsonData[] datas)
    {
        gd.SetOptionDescData(datas);
    }

    public void SetEquipWeaponData(JsonData[] datas)
    {
        gd.SetEquipWeaponData(datas);
    }

    public void SetEquipSubData(JsonData[] datas)
    {
        gd.SetEquipSubData(datas);
    }

    public void SetEquipHelmData(JsonData[] datas)
    {
        gd.SetEquipHelmData(datas);
    }

    public void SetEquipArmorData(JsonData[] datas)
    {
        gd.SetEquipArmorData(datas);
    }

    public void SetEquipSetData(JsonData[] datas)
    {
        gd.SetEquipSetData(datas);
    }

    public void SetEquipEnhanceData(JsonData[] datas)
    {
        gd.SetEquipEnhanceData(datas);
    }

    public void SetEquipEnhanceCostData(JsonData[] datas)
    {
        gd.SetEquipEnhanceCostData(datas);
    }

    public void SetFriendEnhanceData(JsonData[] datas)
    {
        gd.SetFriendEnhanceData(datas);
    }

    public void SetPubData(JsonData[] datas)
    {
        gd.SetPubData(datas);
    }

    public void SetMonDropData(JsonData[] datas)
    {
        gd.SetMonDropData(datas);
    }

    public void SetBoxRewardData(JsonData[] datas)
    {
        gd.SetBoxRewardData(datas);
    }

    public void SetStageAbilityData(JsonData[] datas)
    {
        gd.SetStageAbilityData(datas);
    }

    public void SetStageEntryData(JsonData[] datas)
    {
        gd.SetStageEntryData(datas);
    }

    public void SetStageWeightData(JsonData[] datas)
    {
        gd.SetStageWeightData(datas);
    }

    public void SetChallengeTierData(JsonData[] datas)
    {
        gd.SetChallengeTierData(datas);
    }

    public void SetChallengeEntryData(JsonData[] datas)
    {
        gd.SetChallengeEntryData(datas);
    }

    public void SetAnotherWorldEntryData(JsonData[] datas)
    {
        gd.SetAnotherWorldEntryData(datas);
    }

    public void SetGoblinStageEntryData(JsonData[] datas)
    {
        gd.SetGoblinStageEntryData(datas);
    }

    public void SetWaveEntryData(JsonData[] datas)
    {
        gd.SetWaveEntryData(datas);
    }

    public void SetWaveTypeData(JsonData[] datas)
    {
        gd.SetWaveTypeData(datas);
    }

    public void SetMonEntryData(JsonData[] datas)
    {
        gd.SetMonEntryData(datas);
    }

    public void SetMonExtraEntryData(JsonData[] datas)
    {
        gd.SetMonExtraEntryData(datas);
    }

    public void SetAnotherWorldCostData(JsonData[] datas)
    {
        gd.SetAnotherWorldCostData(datas);
    }

    public void SetArtifactData(JsonData[] datas)
    {
        gd.SetArtifactData(datas);
    }

    public void SetRebirthData(JsonData[] datas)
    {
        gd.SetRebirthData(datas);
    }

    public void SetMagicKeyData(JsonData[] datas)
    {
        gd.SetMagicKeyData(datas);
    }

    public void SetMagicData(JsonData[] datas)
    {
        gd.SetMagicData(datas);
    }

    public void SetMaterialData(JsonData[] datas)
    {
        gd.SetMaterialData(datas);
    }

    public void SetBoxLockData(JsonData[] datas)
    {
        gd.SetBoxLockData(datas);
    }

    public void SetRandomBoxData(JsonData[] datas)
    {
        gd.SetRandomBoxData(datas);
    }

    /// <summary>
    /// The New_ prefix is part of the sheet name, since SendMessage builds "Set" plus the exact
    /// sheet name.
    /// </summary>
    public void SetNew_StageDropData(JsonData[] datas)
    {
        gd.SetNew_StageDropData(datas);
    }

    public void SetNew_DungeonDropData(JsonData[] datas)
    {
        gd.SetNew_DungeonDropData(datas);
    }

    public void SetNew_RewardData(JsonData[] datas)
    {
        gd.SetNew_RewardData(datas);
    }

    public void SetNew_BossDungeonDropData(JsonData[] datas)
    {
        gd.SetNew_BossDungeonDropData(datas);
    }

    public void SetBoxInfoData(JsonData[] datas)
    {
        gd.SetBoxInfoData(datas);
    }

    public void SetGoldGoblinData(JsonData[] datas)
    {
        gd.SetGoldGoblinData(datas);
    }

    public void SetLanguageData(JsonData[] datas)
    {
        gd.SetLanguageData(datas);
    }

    /// <summary>
    /// The method name follows the sheet name LanguageUI, while the GameData setter it calls is
    /// SetLanguageUIText.
    /// </summary>
    public void SetLanguageUI(JsonData[] datas)
    {
        gd.SetLanguageUIText(datas);
    }

    /// <summary>
    /// To be reached through SendMessage, the sheet must be named MainSpeechData_Kor, suffix
    /// included; the same holds for the other _Kor receivers below.
    /// </summary>
    public void SetMainSpeechData_Kor(JsonData[] datas)
    {
        gd.SetMainSpeechData_Kor(datas);
    }

    public void SetSpeechData_Kor(JsonData[] datas)
    {
        gd.SetSpeechData_Kor(datas);
    }

    public void SetHeroDialog_Kor(JsonData[] datas)
    {
        gd.SetHeroDialog_Kor(datas);
    }

    public void SetFriendDialog_Kor(JsonData[] datas)
    {
        gd.SetFriendDialog_Kor(datas);
    }

    public void SetBossDialog_Kor(JsonData[] datas)
    {
        gd.SetBossDialog_Kor(datas);
    }

    public void SetEliteDialog_Kor(JsonData[] datas)
    {
        gd.SetEliteDialog_Kor(datas);
    }

    public void SetGlobal_Kor(JsonData[] datas)
    {
        gd.SetGlobal_Kor(datas);
    }

    /// <summary>
    /// Last receiver; adding a sheet means adding a method here named "Set" plus that sheet name.
    /// </summary>
    public void SetLoading_Kor(JsonData[] datas)
    {
        gd.SetLoading_Kor(datas);
    }
}
