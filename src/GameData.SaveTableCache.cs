/*
 * Writes a fixed list of GameData tables to binary files under the project's Resources/Data folder
 * through the ES2 save API. SaveDBToFile checks each table field in turn; for each non-null field
 * it deletes the file with that table's name and then saves the table to the same path. The method
 * reads fields shared with the rest of the partial GameData class and does not change them, so the
 * tables must be filled before it is called. Fields that are still null are skipped, and their
 * existing files stay as they were.
 */
using UnityEngine;

public partial class GameData
{
    /// <summary>
    /// The blocks are independent and run top to bottom, so reordering them changes nothing in the
    /// written files. If one ES2 call throws, the tables above it have already been rewritten, the
    /// ones below keep their previous files, and the completion log is not reached.
    /// </summary>
    public void SaveDBToFile()
    {
        // In the Unity editor, Application.dataPath is the project's Assets folder, so the target
        // folder is Assets/Resources/Data. For example, a dataPath of /Proj/Assets gives
        // /Proj/Assets/Resources/Data/GlobalTextDB.bytes for the first table. Unity imports .bytes
        // files under a Resources folder as binary text assets, so the names chosen here are the
        // names a loader must ask for.
        string path = Application.dataPath + "/Resources/Data";
        // A null field is skipped entirely, so the file from an earlier save is kept. An empty
        // collection that is not null still passes this check and is written out.
        if (globalTextDBList != null)
        {
            // Deleting first means the save below starts with no file at this path, so nothing
            // from an earlier save of this table can remain next to the new data. The same
            // delete-then-save pair repeats for every table below.
            ES2.Delete(path + "/GlobalTextDB.bytes");
            // This path string must match the one passed to Delete just above. If the two differ,
            // the file being written is not cleared first.
            ES2.Save(globalTextDBList, path + "/GlobalTextDB.bytes");
        }

        if (loadingTextDBList != null)
        {
            ES2.Delete(path + "/LoadingTextDB.bytes");
            ES2.Save(loadingTextDBList, path + "/LoadingTextDB.bytes");
        }

        if (globalDBList != null)
        {
            ES2.Delete(path + "/GlobalDB.bytes");
            ES2.Save(globalDBList, path + "/GlobalDB.bytes");
        }

        if (languageDBList != null)
        {
            ES2.Delete(path + "/LanguageDB.bytes");
            ES2.Save(languageDBList, path + "/LanguageDB.bytes");
        }

        if (languageUITextDBList != null)
        {
            ES2.Delete(path + "/LanguageUITextDB.bytes");
            ES2.Save(languageUITextDBList, path + "/LanguageUITextDB.bytes");
        }

        if (artifactDBList != null)
        {
            ES2.Delete(path + "/ArtifactDB.bytes");
            ES2.Save(artifactDBList, path + "/ArtifactDB.bytes");
        }

        if (boxRewardDBList != null)
        {
            ES2.Delete(path + "/BoxRewardDB.bytes");
            ES2.Save(boxRewardDBList, path + "/BoxRewardDB.bytes");
        }

        if (equipWeaponDBList != null)
        {
            ES2.Delete(path + "/EquipWeaponDB.bytes");
            ES2.Save(equipWeaponDBList, path + "/EquipWeaponDB.bytes");
        }

        if (equipSubDBList != null)
        {
            ES2.Delete(path + "/EquipSubDB.bytes");
            ES2.Save(equipSubDBList, path + "/EquipSubDB.bytes");
        }

        if (equipHelmDBList != null)
        {
            ES2.Delete(path + "/EquipHelmDB.bytes");
            ES2.Save(equipHelmDBList, path + "/EquipHelmDB.bytes");
        }

        if (equipArmorDBList != null)
        {
            ES2.Delete(path + "/EquipArmorDB.bytes");
            ES2.Save(equipArmorDBList, path + "/EquipArmorDB.bytes");
        }

        if (equipEnhanceDBList != null)
        {
            ES2.Delete(path + "/EquipEnhanceDB.bytes");
            ES2.Save(equipEnhanceDBList, path + "/EquipEnhanceDB.bytes");
        }

        if (equipEnhanceCostDBList != null)
        {
            ES2.Delete(path + "/EquipEnhanceCostDB.bytes");
            ES2.Save(equipEnhanceCostDBList, path + "/EquipEnhanceCostDB.bytes");
        }

        if (optionNumDBList != null)
        {
            ES2.Delete(path + "/OptionNumDB.bytes");
            ES2.Save(optionNumDBList, path + "/OptionNumDB.bytes");
        }

        // File names do not always follow the field name. weaponOptionDBList goes to
        // EquipOptionWeaponDB.bytes, and the sub, helm and armor option lists below use the same
        // EquipOption prefix, so renaming a field does not rename its file.
        if (weaponOptionDBList != null)
        {
            ES2.Delete(path + "/EquipOptionWeaponDB.bytes");
            ES2.Save(weaponOptionDBList, path + "/EquipOptionWeaponDB.bytes");
        }

        if (subOptionDBList != null)
        {
            ES2.Delete(path + "/EquipOptionSubDB.bytes");
            ES2.Save(subOptionDBList, path + "/EquipOptionSubDB.bytes");
        }

        if (helmOptionDBList != null)
        {
            ES2.Delete(path + "/EquipOptionHelmDB.bytes");
            ES2.Save(helmOptionDBList, path + "/EquipOptionHelmDB.bytes");
        }

        if (armorOptionDBList != null)
        {
            ES2.Delete(path + "/EquipOptionArmorDB.bytes");
            ES2.Save(armorOptionDBList, path + "/EquipOptionArmorDB.bytes");
        }

        if (enhanceAddOptionDBList != null)
        {
            ES2.Delete(path + "/EnhanceAddOptionDB.bytes");
            ES2.Save(enhanceAddOptionDBList, path + "/EnhanceAddOptionDB.bytes");
        }

        if (optionDescDBList != null)
        {
            ES2.Delete(path + "/OptionDescDB.bytes");
            ES2.Save(optionDescDBList, path + "/OptionDescDB.bytes");
        }

        if (equipSetDBList != null)
        {
            ES2.Delete(path + "/EquipSetDB.bytes");
            ES2.Save(equipSetDBList, path + "/EquipSetDB.bytes");
        }

        // unitFriendDBList is written as FriendDB.bytes, without the unit prefix. unitMonDBList
        // further down does the same and becomes MonDB.bytes.
        if (unitFriendDBList != null)
        {
            ES2.Delete(path + "/FriendDB.bytes");
            ES2.Save(unitFriendDBList, path + "/FriendDB.bytes");
        }

        if (friendEnhanceDBList != null)
        {
            ES2.Delete(path + "/FriendEnhanceDB.bytes");
            ES2.Save(friendEnhanceDBList, path + "/FriendEnhanceDB.bytes");
        }

        if (pubDBList != null)
        {
            ES2.Delete(path + "/PubDB.bytes");
            ES2.Save(pubDBList, path + "/PubDB.bytes");
        }

        if (heroDialogDBList != null)
        {
            ES2.Delete(path + "/HeroDialogDB.bytes");
            ES2.Save(heroDialogDBList, path + "/HeroDialogDB.bytes");
        }

        if (heroLevelDBList != null)
        {
            ES2.Delete(path + "/HeroLevelDB.bytes");
            ES2.Save(heroLevelDBList, path + "/HeroLevelDB.bytes");
        }

        if (magicDBList != null)
        {
            ES2.Delete(path + "/MagicDB.bytes");
            ES2.Save(magicDBList, path + "/MagicDB.bytes");
        }

        if (materialDBList != null)
        {
            ES2.Delete(path + "/MaterialDB.bytes");
            ES2.Save(materialDBList, path + "/MaterialDB.bytes");
        }

        if (magicKeyDBList != null)
        {
            ES2.Delete(path + "/MagicKeyDB.bytes");
            ES2.Save(magicKeyDBList, path + "/MagicKeyDB.bytes");
        }

        if (unitMonDBList != null)
        {
            ES2.Delete(path + "/MonDB.bytes");
            ES2.Save(unitMonDBList, path + "/MonDB.bytes");
        }

        if (monDropDBList != null)
        {
            ES2.Delete(path + "/MonDropDB.bytes");
            ES2.Save(monDropDBList, path + "/MonDropDB.bytes");
        }

        if (rebirthDBList != null)
        {
            ES2.Delete(path + "/RebirthDB.bytes");
            ES2.Save(rebirthDBList, path + "/RebirthDB.bytes");
        }

        if (shopDBList != null)
        {
            ES2.Delete(path + "/ShopDB.bytes");
            ES2.Save(shopDBList, path + "/ShopDB.bytes");
        }

        // shopDBList and newShopDBList are separate fields written to separate files, ShopDB.bytes
        // and NewShopDB.bytes, so saving one does not touch the other's file.
        if (newShopDBList != null)
        {
            ES2.Delete(path + "/NewShopDB.bytes");
            ES2.Save(newShopDBList, path + "/NewShopDB.bytes");
        }

        if (gameSpeedDBList != null)
        {
            ES2.Delete(path + "/GameSpeedDB.bytes");
            ES2.Save(gameSpeedDBList, path + "/GameSpeedDB.bytes");
        }

        if (mainSpeechEntryDBList != null)
        {
            ES2.Delete(path + "/MainSpeechEntryDB.bytes");
            ES2.Save(mainSpeechEntryDBList, path + "/MainSpeechEntryDB.bytes");
        }

        if (mainSpeechDBList != null)
        {
            ES2.Delete(path + "/MainSpeechDB.bytes");
            ES2.Save(mainSpeechDBList, path + "/MainSpeechDB.bytes");
        }

        if (speechEntryDBList != null)
        {
            ES2.Delete(path + "/SpeechEntryDB.bytes");
            ES2.Save(speechEntryDBList, path + "/SpeechEntryDB.bytes");
        }

        if (speechDBList != null)
        {
            ES2.Delete(path + "/SpeechDB.bytes");
            ES2.Save(speechDBList, path + "/SpeechDB.bytes");
        }

        if (challengeTierDBList != null)
        {
            ES2.Delete(path + "/ChallengeTierDB.bytes");
            ES2.Save(challengeTierDBList, path + "/ChallengeTierDB.bytes");
        }

        if (stageAbilityDBList != null)
        {
            ES2.Delete(path + "/StageAbilityDB.bytes");
            ES2.Save(stageAbilityDBList, path + "/StageAbilityDB.bytes");
        }

        if (stageEntryDBList != null)
        {
            ES2.Delete(path + "/StageEntryDB.bytes");
            ES2.Save(stageEntryDBList, path + "/StageEntryDB.bytes");
        }

        if (stageWeightDBList != null)
        {
            ES2.Delete(path + "/StageWeightDB.bytes");
            ES2.Save(stageWeightDBList, path + "/StageWeightDB.bytes");
        }

        if (challengeEntryDBList != null)
        {
            ES2.Delete(path + "/ChallengeEntryDB.bytes");
            ES2.Save(challengeEntryDBList, path + "/ChallengeEntryDB.bytes");
        }

        if (goblinStageEntryDBList != null)
        {
            ES2.Delete(path + "/GoblinStageEntryDB.bytes");
            ES2.Save(goblinStageEntryDBList, path + "/GoblinStageEntryDB.bytes");
        }

        if (friendDialogDBList != null)
        {
            ES2.Delete(path + "/FriendDialogDB.bytes");
            ES2.Save(friendDialogDBList, path + "/FriendDialogDB.bytes");
        }

        if (bossDialogDBList != null)
        {
            ES2.Delete(path + "/BossDialogDB.bytes");
            ES2.Save(bossDialogDBList, path + "/BossDialogDB.bytes");
        }

        if (eliteDialogDBList != null)
        {
            ES2.Delete(path + "/EliteDialogDB.bytes");
            ES2.Save(eliteDialogDBList, path + "/EliteDialogDB.bytes");
        }

        if (waveEntryDBList != null)
        {
            ES2.Delete(path + "/WaveEntryDB.bytes");
            ES2.Save(waveEntryDBList, path + "/WaveEntryDB.bytes");
        }
        if (waveTypeDBList != null)
        {
            ES2.Delete(path + "/WaveTypeDB.bytes");
            ES2.Save(waveTypeDBList, path + "/WaveTypeDB.bytes");
        }
        if (monEntryDBList != null)
        {
            ES2.Delete(path + "/MonEntryDB.bytes");
            ES2.Save(monEntryDBList, path + "/MonEntryDB.bytes");
        }
        if (monExtraEntryDBList != null)
        {
            ES2.Delete(path + "/MonExtraEntryDB.bytes");
            ES2.Save(monExtraEntryDBList, path + "/MonExtraEntryDB.bytes");
        }

        if (boxLockDBList != null)
        {
            ES2.Delete(path + "/BoxLockDB.bytes");
            ES2.Save(boxLockDBList, path + "/BoxLockDB.bytes");
        }

        // randomboxDBList is saved as RandomBoxDB.bytes with a capital B. On a case-sensitive file
        // system, a loader must use that exact casing.
        if (randomboxDBList != null)
        {
            ES2.Delete(path + "/RandomBoxDB.bytes");
            ES2.Save(randomboxDBList, path + "/RandomBoxDB.bytes");
        }

        if (avatarWeaponDBList != null)
        {
            ES2.Delete(path + "/AvatarWeaponDB.bytes");
            ES2.Save(avatarWeaponDBList, path + "/AvatarWeaponDB.bytes");
        }

        if (avatarSubDBList != null)
        {
            ES2.Delete(path + "/AvatarSubDB.bytes");
            ES2.Save(avatarSubDBList, path + "/AvatarSubDB.bytes");
        }

        if (avatarHelmDBList != null)
        {
            ES2.Delete(path + "/AvatarHelmDB.bytes");
            ES2.Save(avatarHelmDBList, path + "/AvatarHelmDB.bytes");
        }

        if (avatarArmorDBList != null)
        {
            ES2.Delete(path + "/AvatarArmorDB.bytes");
            ES2.Save(avatarArmorDBList, path + "/AvatarArmorDB.bytes");
        }

        // The avatar option lists use an AvatarOption prefix in their file names; for example,
        // avatarWeaponOptionDBList becomes AvatarOptionWeaponDB.bytes. This mirrors the
        // EquipOption pattern used for the equipment option lists.
        if (avatarWeaponOptionDBList != null)
        {
            ES2.Delete(path + "/AvatarOptionWeaponDB.bytes");
            ES2.Save(avatarWeaponOptionDBList, path + "/AvatarOptionWeaponDB.bytes");
        }

        if (avatarSubOptionDBList != null)
        {
            ES2.Delete(path + "/AvatarOptionSubDB.bytes");
            ES2.Save(avatarSubOptionDBList, path + "/AvatarOptionSubDB.bytes");
        }

        if (avatarHelmOptionDBList != null)
        {
            ES2.Delete(path + "/AvatarOptionHelmDB.bytes");
            ES2.Save(avatarHelmOptionDBList, path + "/AvatarOptionHelmDB.bytes");
        }

        if (avatarArmorOptionDBList != null)
        {
            ES2.Delete(path + "/AvatarOptionArmorDB.bytes");
            ES2.Save(avatarArmorOptionDBList, path + "/AvatarOptionArmorDB.bytes");
        }

        if (avatarShopDBList != null)
        {
            ES2.Delete(path + "/AvatarShopDB.bytes");
            ES2.Save(avatarShopDBList, path + "/AvatarShopDB.bytes");
        }

        // These three lists use a New_ prefix with an underscore in the file name. By contrast,
        // newShopDBList above is saved as NewShopDB.bytes without one.
        if (newStageDropDBList != null)
        {
            ES2.Delete(path + "/New_StageDropDB.bytes");
            ES2.Save(newStageDropDBList, path + "/New_StageDropDB.bytes");
        }

        if (newDungeonDropDBList != null)
        {
            ES2.Delete(path + "/New_DungeonDropDB.bytes");
            ES2.Save(newDungeonDropDBList, path + "/New_DungeonDropDB.bytes");
        }

        if (newRewardDBList != null)
        {
            ES2.Delete(path + "/New_RewardDB.bytes");
            ES2.Save(newRewardDBList, path + "/New_RewardDB.bytes");
        }

        // newBossDungeonDropDBDic and boxInfoDBDic go through the same null check and
        // delete-then-save pair as the list fields. The file name gives no sign of the collection
        // kind, so a loader has to read each file back as the same type it was saved from.
        if (newBossDungeonDropDBDic != null)
        {
            ES2.Delete(path + "/New_BossDungeonDropDB.bytes");
            ES2.Save(newBossDungeonDropDBDic, path + "/New_BossDungeonDropDB.bytes");
        }

        if (boxInfoDBDic != null)
        {
            ES2.Delete(path + "/BoxInfoDB.bytes");
            ES2.Save(boxInfoDBDic, path + "/BoxInfoDB.bytes");
        }

        // goldGoblinDBList is written last, but its position does not affect its file, since no
        // block reads what another block wrote.
        if (goldGoblinDBList != null)
        {
            ES2.Delete(path + "/GoldGoblinDB.bytes");
            ES2.Save(goldGoblinDBList, path + "/GoldGoblinDB.bytes");
        }

        // This log runs once every block has finished without throwing. It reports completion even
        // when every field was null and nothing was written.
        UnityEngine.Debug.Log("SaveDBToFile Complete.");
    }
}
