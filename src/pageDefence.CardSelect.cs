/*
 * Handles the confirm step of the defence page's card selection, where the shared fields
 * eCardSelectCmd (which command is pending) and objSeleItem (its payload, whose type depends on
 * that command) decide what OnSelectCard applies to game state through GC and which UI opens next.
 * Several commands chain together: an equipment pick stores the item in GC.dataTempEquipment and
 * opens the compare list with eMonEquipmentSet, so the next confirm runs the equip branch; the
 * same hand-off happens between eMWCompose and eMWComposeItem. InitCompareList and
 * InitMonsterComposeList wire the filter, paging and sort managers to one refresh callback that
 * rebuilds the visible cards. The NextScene wrappers read eNowSceneTypeSub to ask for confirmation
 * before leaving an unfinished setup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using CC;
using UnityEngine.UI;

/// <summary>
/// 기본적인 배치나 기물 선택 등의 UI 함수 모음
/// </summary>
public partial class pageDefence : UIMgr
{
    #region CardSelect
    /// <summary>
    /// Confirm handler for the pending card command; it returns at once when eCardSelectCmd is
    /// eNone. Most branches null objSeleItem after use, and their null guard makes a second press a
    /// no-op. Branches that return early also skip the save check at the end.
    /// </summary>
    public void OnSelectCard()
    {
        if (eCardSelectCmd == CardCmd.eNone)
            return;

        // Hides the save button and stops any running card-reveal coroutine before state changes,
        // so the reveal cannot keep animating over the new UI.
        goCardSelectSave.SetActive(false);

        if (crShowCardSelect != null)
            StopCoroutine(crShowCardSelect);

        // Particles play only while the card panel is active in the hierarchy, and only for cards
        // whose horizontal scale is not 1.
        if (goUICardSelect.activeInHierarchy)
        {
            for (int i = 0; i < listCardSelectItem.Count; i++)
            {
                if (listCardSelectItem[i].transform.localScale.x != 1f)
                    ParticleMgr.Play("UICardSelect", listCardSelectItem[i].transform.position);
            }
        }

        switch (eCardSelectCmd)
        {
            case CardCmd.eEvent:
                // An event choice costs one event action point before the event chosen by its
                // EventKey payload is loaded.
                PlaySoundOneShot("click_button", 0.15f);
                GC.nAPEvent--;
                InitActionEvent(BData.GetEvent((EventKey)objSeleItem));
                SettingUI(UIActionType.eActionEvent);
                break;
            case CardCmd.eHeroUpgradeBunch:
                // Bunch commands carry different payload types (dictionary, relic list or
                // BattleReward), so each cast must match the command that set objSeleItem, or it
                // throws.
                Dictionary<HeroUpgradeKey, int> dicUpg = (Dictionary<HeroUpgradeKey, int>)objSeleItem;
                InitBunchDetail(dicUpg);
                break;
            case CardCmd.eTreasureBunch:
                List<RelicKey> listRel = (List<RelicKey>)objSeleItem;
                InitBunchDetail(listRel);
                break;
            case CardCmd.eMonsterBunch:
            case CardCmd.eRoomBunch:
            case CardCmd.eRoomComponentBunch:
            case CardCmd.eBookBunch:
            case CardCmd.ePrisonerBunch:
            case CardCmd.eFallenBunch:
                BattleReward brBunch = (BattleReward)objSeleItem;
                InitBunchDetail(brBunch);
                break;
            case CardCmd.eRoomModiPack:
                RefreshRoomSpecialModiList();
                break;
            case CardCmd.eMonModiPack:
                RefreshMonsterSpecialModiList();
                break;
            case CardCmd.ePrisonerNowFallen:
                // The payload here is a prisoner uID as a long. Decadence is applied for free, and
                // the page then moves on to monster placement.
                PlayerPrisonerData dataNow = GC.GetPlayerPrisoner((long)objSeleItem);
                OnDecadence(dataNow, isNow: true, bFreeDecadence: true, isAny: false);
                NextScene();
                SettingUI(UIActionType.eMonsterSet);
                objSeleItem = null;
                break;
            case CardCmd.eRoomLvUpItem:
                if (objSeleItem == null)
                    return;

                // The copy is taken before AddRoomExpFromStore so the first card still shows the
                // room as it was; the three cards are before, the level-up token and the result,
                // and CombineAnimation merges the first two into the third.
                PlayerAreaData dataLvUp = (PlayerAreaData)objSeleItem;
                PlayerAreaData copyLvUp = dataLvUp.copy;
                // The second argument is the number of levels granted; this branch grants 1, and
                // the two branches below differ only in 5 or 10 and in the token sprite.
                PlayerAreaData levelUpLvUp = GC.AddRoomExpFromStore(GC.GetPlayerAreaData(dataLvUp.uID), 1);

                // Clearing the sub scene keeps NextSceneForCompareList from showing its skip
                // prompt after this step.
                eNowSceneTypeSub = SceneType.eNone;

                List<RectTransform> listLvUp = new List<RectTransform>();
                // Each read of NextShowCard is used as a separate card for one of the three
                // animation slots.
                var itemLvUp = NextShowCard;
                itemLvUp.InitRoomCard(CardCmd.eRoomDetail, copyLvUp);
                listLvUp.Add(itemLvUp.rtTransform);

                var itemLvUpImg = NextShowCard;
                itemLvUpImg.InitSimpleCard(CardCmd.eRoomLvUp, BData.GetStrings("ui_room_levelup") + "(1)", BData.GetAction(TaskKey.eRoomDealer).strName,
                    BData.GetStrings("ui_room_levelup_desc"), ResourceMgr.GetEtcSprite("RoomLvUp"), GC.vLevelUpCardSize);
                listLvUp.Add(itemLvUpImg.rtTransform);

                var item = NextShowCard;
                item.InitRoomCard(CardCmd.eRoomDetail, levelUpLvUp);
                StartCoroutine(CombineAnimation(listLvUp, item.rtTransform, true));

                NextScene();
                objSeleItem = null;
                break;
            case CardCmd.eRoomLvUpItem5:
                if (objSeleItem == null)
                    return;

                // Same before/token/after flow as the single level-up, with 5 levels.
                PlayerAreaData dataRoomLvUpItem5 = (PlayerAreaData)objSeleItem;
                PlayerAreaData copyRoomLvUpItem5 = dataRoomLvUpItem5.copy;
                PlayerAreaData levelUpRoomLvUpItem5 = GC.AddRoomExpFromStore(GC.GetPlayerAreaData(dataRoomLvUpItem5.uID), 5);

                eNowSceneTypeSub = SceneType.eNone;

                List<RectTransform> listRoomLvUpItem5 = new List<RectTransform>();
                var itemRoomLvUpItem5 = NextShowCard;
                itemRoomLvUpItem5.InitRoomCard(CardCmd.eRoomDetail, copyRoomLvUpItem5);
                listRoomLvUpItem5.Add(itemRoomLvUpItem5.rtTransform);

                var itemRoomLvUpItemImg5 = NextShowCard;
                itemRoomLvUpItemImg5.InitSimpleCard(CardCmd.eRoomLvUp, BData.GetStrings("ui_room_levelup") + "(5)", BData.GetAction(TaskKey.eRoomDealer).strName,
                    BData.GetStrings("ui_room_levelup_desc"), ResourceMgr.GetEtcSprite("RoomLvUp2"), GC.vLevelUpCardSize);
                listRoomLvUpItem5.Add(itemRoomLvUpItemImg5.rtTransform);

                var itemLvUpItem5 = NextShowCard;
                itemLvUpItem5.InitRoomCard(CardCmd.eRoomDetail, levelUpRoomLvUpItem5);
                StartCoroutine(CombineAnimation(listRoomLvUpItem5, itemLvUpItem5.rtTransform, true));

                NextScene();
                objSeleItem = null;
                break;
            case CardCmd.eRoomLvUpItem10:
                if (objSeleItem == null)
                    return;

                // Same flow with 10 levels.
                PlayerAreaData dataRoomLvUpItem10 = (PlayerAreaData)objSeleItem;
                PlayerAreaData copyRoomLvUpItem10 = dataRoomLvUpItem10.copy;
                PlayerAreaData levelUpRoomLvUpItem10 = GC.AddRoomExpFromStore(GC.GetPlayerAreaData(dataRoomLvUpItem10.uID), 10);

                eNowSceneTypeSub = SceneType.eNone;

                List<RectTransform> listRoomLvUpItem10 = new List<RectTransform>();
                var itemRoomLvUpItem10 = NextShowCard;
                itemRoomLvUpItem10.InitRoomCard(CardCmd.eRoomDetail, copyRoomLvUpItem10);
                listRoomLvUpItem10.Add(itemRoomLvUpItem10.rtTransform);

                var itemRoomLvUpItemImg10 = NextShowCard;
                itemRoomLvUpItemImg10.InitSimpleCard(CardCmd.eRoomLvUp, BData.GetStrings("ui_room_levelup") + "(10)", BData.GetAction(TaskKey.eRoomDealer).strName,
                    BData.GetStrings("ui_room_levelup_desc"), ResourceMgr.GetEtcSprite("RoomLvUp3"), GC.vLevelUpCardSize);
                listRoomLvUpItem10.Add(itemRoomLvUpItemImg10.rtTransform);

                var itemLvUpItem10 = NextShowCard;
                itemLvUpItem10.InitRoomCard(CardCmd.eRoomDetail, levelUpRoomLvUpItem10);
                StartCoroutine(CombineAnimation(listRoomLvUpItem10, itemLvUpItem10.rtTransform, true));

                NextScene();
                objSeleItem = null;
                break;
            case CardCmd.eMonsterLvUpItem:
                if (objSeleItem == null)
                    return;

                // Monster version of the level-up flow: the copy shows the stats before
                // AddMonsterExpFromStore, and the result card shows them after, here for 1 level.
                PlayerMonsterData dataMLvUp = (PlayerMonsterData)objSeleItem;
                PlayerMonsterData copyMLvUp = dataMLvUp.copy;
                PlayerMonsterData levelUpMLvUp = GC.AddMonsterExpFromStore(GC.GetPlayerMonster(dataMLvUp.uID), 1);

                eNowSceneTypeSub = SceneType.eNone;

                List<RectTransform> listMLvUp = new List<RectTransform>();
                var itemMLvUp = NextShowCard;
                itemMLvUp.InitUnitCard(CardCmd.eUnitDetail, copyMLvUp, null);
                listMLvUp.Add(itemMLvUp.rtTransform);

                var itemMLvUpImg = NextShowCard;
                itemMLvUpImg.InitSimpleCard(CardCmd.eMonsterLvUp, BData.GetStrings("ui_monster_levelup") + "(1)", BData.GetAction(TaskKey.eMonsterDealer).strName,
                    BData.GetStrings("ui_monster_levelup_desc"), ResourceMgr.GetEtcSprite("MonLevelUpIcon"), GC.vLevelUpCardSize);
                listMLvUp.Add(itemMLvUpImg.rtTransform);

                var itemMLvUpItem1 = NextShowCard;
                itemMLvUpItem1.InitUnitCard(CardCmd.eUnitDetail, levelUpMLvUp, null);
                StartCoroutine(CombineAnimation(listMLvUp, itemMLvUpItem1.rtTransform, true));

                NextScene();
                objSeleItem = null;
                break;
            case CardCmd.eMonsterLvUpItem5:
                if (objSeleItem == null)
                    return;

                // Monster level-up for 5 levels, otherwise identical.
                PlayerMonsterData dataMLvUpItem5 = (PlayerMonsterData)objSeleItem;
                PlayerMonsterData copyMLvUpItem5 = dataMLvUpItem5.copy;
                PlayerMonsterData levelUpMLvUpItem5 = GC.AddMonsterExpFromStore(GC.GetPlayerMonster(dataMLvUpItem5.uID), 5);

                eNowSceneTypeSub = SceneType.eNone;

                List<RectTransform> listMLvUpItem5 = new List<RectTransform>();
                var itemMLvUpItem5 = NextShowCard;
                itemMLvUpItem5.InitUnitCard(CardCmd.eUnitDetail, copyMLvUpItem5, null);
                listMLvUpItem5.Add(itemMLvUpItem5.rtTransform);

                var itemMLvUpImgItem5 = NextShowCard;
                itemMLvUpImgItem5.InitSimpleCard(CardCmd.eMonsterLvUp, BData.GetStrings("ui_monster_levelup") + "(5)", BData.GetAction(TaskKey.eMonsterDealer).strName,
                    BData.GetStrings("ui_monster_levelup_desc"), ResourceMgr.GetEtcSprite("MonLevelUpIcon2"), GC.vLevelUpCardSize);
                listMLvUpItem5.Add(itemMLvUpImgItem5.rtTransform);

                var itemMLvUpResult5 = NextShowCard;
                itemMLvUpResult5.InitUnitCard(CardCmd.eUnitDetail, levelUpMLvUpItem5, null);
                StartCoroutine(CombineAnimation(listMLvUpItem5, itemMLvUpResult5.rtTransform, true));

                NextScene();
                objSeleItem = null;
                break;
            case CardCmd.eMonsterLvUpItem10:
                if (objSeleItem == null)
                    return;

                // Monster level-up for 10 levels, otherwise identical.
                PlayerMonsterData dataMLvUpItem10 = (PlayerMonsterData)objSeleItem;
                PlayerMonsterData copyMLvUpItem10 = dataMLvUpItem10.copy;
                PlayerMonsterData levelUpMLvUpItem10 = GC.AddMonsterExpFromStore(GC.GetPlayerMonster(dataMLvUpItem10.uID), 10);

                eNowSceneTypeSub = SceneType.eNone;

                List<RectTransform> listMLvUpItem10 = new List<RectTransform>();
                var itemMLvUpItem10 = NextShowCard;
                itemMLvUpItem10.InitUnitCard(CardCmd.eUnitDetail, copyMLvUpItem10, null);
                listMLvUpItem10.Add(itemMLvUpItem10.rtTransform);

                var itemMLvUpImgItem10 = NextShowCard;
                itemMLvUpImgItem10.InitSimpleCard(CardCmd.eMonsterLvUp, BData.GetStrings("ui_monster_levelup") + "(10)", BData.GetAction(TaskKey.eMonsterDealer).strName,
                    BData.GetStrings("ui_monster_levelup_desc"), ResourceMgr.GetEtcSprite("MonLevelUpIcon3"), GC.vLevelUpCardSize);
                listMLvUpItem10.Add(itemMLvUpImgItem10.rtTransform);

                var itemMLvUpResult10 = NextShowCard;
                itemMLvUpResult10.InitUnitCard(CardCmd.eUnitDetail, levelUpMLvUpItem10, null);
                StartCoroutine(CombineAnimation(listMLvUpItem10, itemMLvUpResult10.rtTransform, true));

                NextScene();
                objSeleItem = null;
                break;
            case CardCmd.ePrisoner:
                if (objSeleItem == null)
                    return;

                // The payload is a boxed short monster id. Getting eMidgetDragon as a prisoner
                // also uses up the eDragonHunterMark relic when it is held.
                GC.CreateNewPlayerPrisoner((short)objSeleItem);
                PlaySoundOneShot("get_reward", 0.15f);

                if (GC.CheckRelic(RelicKey.eDragonHunterMark) && ((MonsterKey)objSeleItem) == MonsterKey.eMidgetDragon)
                    GC.RemoveRelic(RelicKey.eDragonHunterMark);

                NextScene();
                objSeleItem = null;
                break;
            case CardCmd.eBook:
                if (objSeleItem == null)
                    return;

                // The payload is a BookKey; the book is added and the scene advances.
                GC.AddBook((BookKey)objSeleItem);
                PlaySoundOneShot("get_reward", 0.15f);
                NextScene();
                objSeleItem = null;
                break;
            case CardCmd.eSpAstrologerMon:
                if (objSeleItem == null)
                    return;

                PlaySoundOneShot("click", 0.15f);
                // Opens the skill-change UI first, then fills it for the chosen monster.
                SettingUI(UIActionType.eUnitSkillChange);
                InitUnitSkillChangeUI((PlayerMonsterData)objSeleItem);
                objSeleItem = null;
                break;
            case CardCmd.eMonEquipmentSet:
                if (objSeleItem == null)
                    return;

                // The equipment comes from GC.dataTempEquipment, stored by the eEquipment branch;
                // it is read into a local so the card can still be built after it is attached.
                PlayerEquipmentData dataEquip = GC.dataTempEquipment;
                PlayerMonsterData dataMonster = GC.AddMonsterEquipment((PlayerMonsterData)objSeleItem, GC.dataTempEquipment);
                eNowSceneTypeSub = SceneType.eNone;
                objSeleItem = null;

                var itemMSelect = NextShowCard;
                itemMSelect.InitUnitCard(CardCmd.ePlayerMonsterDetail, dataMonster, null);
                var itemESelect = NextShowCard;
                itemESelect.InitEquipmentCardForDic(BData.GetEquipment(dataEquip.sID));

                // The equipment card flies onto the monster card's equipment icon, and NextScene
                // runs through WaitAndActionEnter with no delay.
                StartCoroutine(SetEquipmentAnimation(itemESelect.rtTransform, itemMSelect.rtTransform, itemMSelect.imgMonEquipment));
                WaitAndActionEnter(0f, "NextScene");
                break;
            case CardCmd.eEquipment:
            case CardCmd.eRareEquipment:
                if (objSeleItem == null)
                    return;

                // Stores the picked equipment and opens the monster compare list with
                // eMonEquipmentSet as the follow-up command, so the next confirm equips it.
                GC.dataTempEquipment = (PlayerEquipmentData)objSeleItem;
                objSeleItem = null;

                SettingUI(UIActionType.eCompareAndList);

                InitCompareList(CardCmd.eEquipmentDetail, GC.dataTempEquipment, CardCmd.eMonEquipmentSet);
                SetTopDesc(true, BData.GetStrings("UI0157"));
                PlaySoundOneShot("get_reward", 0.15f);
                break;
            case CardCmd.eMWComposeItem:
                SetTopDesc(false, string.Empty);
                // Composes the demon lord from the monsters collected in listComposeMon, then
                // refreshes placement and returns to monster setup after the timed sequence.
                GC.MWCompose(listComposeMon);
                RefreshBatchMonster();
                eNowSceneTypeSub = SceneType.eNone;
                WaitAndSettingUIUnder(0f, 0.5f, 2.5f, 1f, false, UIActionType.eMonsterSet);
                break;
            case CardCmd.eMWCompose:
                // Starts a fresh selection and opens the compare list with eMWComposeItem as the
                // follow-up. The top text fills [V1] with the selected count and [V2] with 2.
                listComposeMon.Clear();

                PlaySoundOneShot("get_reward", 0.15f);
                SettingUI(UIActionType.eCompareAndList);

                InitCompareList(CardCmd.eUnitDetail, GC.current.dataMW, CardCmd.eMWComposeItem);
                SetTopDesc(true, BData.GetStrings("UI0155").Replace("[V1]", listComposeMon.Count.ToString()).Replace("[V2]", "2"));
                break;
            case CardCmd.eMonComposeItem:
                // Seeds the compose random stream from the stored eMonsterCompose value before any
                // compose roll. If the materials check fails, both paths return and the UI stays
                // as it is.
                GC.SetRandomSeed(RandomKey.eMonComposeSkill, (int)GC.GetLong(ValueKey.eMonsterCompose));
                // With eChoiceComposeMode bought, the player picks the compose result; otherwise
                // UnitCompose runs at once.
                if (GC.CheckBuyRebirthStoreItem(ValueKey.eChoiceComposeMode))
                {
                    if (!GC.CheckComposeMaterial(listComposeMon)) return;

                    InitChoiceMonCompose(listComposeMon);
                }
                else
                {
                    if (!GC.CheckComposeMaterial(listComposeMon)) return;
                    SetTopDesc(false, string.Empty);
                    GC.UnitCompose(listComposeMon);
                    RefreshBatchMonster();
                    eNowSceneTypeSub = SceneType.eNone;
                    WaitAndSettingUIUnder(0f, 0.5f, 2.5f, 1f, false, UIActionType.eMonsterSet);
                }
                break;
            case CardCmd.eMonCompose:
                SettingUI(UIActionType.eMonsterCompose);
                break;
            case CardCmd.eRoom:
                if (objSeleItem == null)
                    return;

                // The chosen room is queued in listDungeonSetData and placed in the dungeon-set
                // UI.
                GC.listDungeonSetData.Add((PlayerAreaData)objSeleItem);
                objSeleItem = null;

                PlaySoundOneShot("get_reward", 0.15f);
                SettingUI(UIActionType.eDungeonSet);
                break;
            case CardCmd.eRoomComponentPack:
                PlaySoundOneShot("get_reward", 0.15f);
                // Pushes a "eRoomComponentPack,3" entry (enum name plus count) to the front of the
                // card selector queue, so it is the next selection shown.
                GC.listCardSelector.Insert(0, CardCmd.eRoomComponentPack + ",3");
                SettingUI(UIActionType.eCardSelector);
                break;
            case CardCmd.eRoomComponent:
                if (objSeleItem == null)
                    return;

                // The chosen component is queued in listRoomComponentSetData for the component-set
                // UI.
                GC.listRoomComponentSetData.Add((PlayerRoomComponentData)objSeleItem);
                objSeleItem = null;

                PlaySoundOneShot("get_reward", 0.15f);
                SettingUI(UIActionType.eRoomComponentSet);
                break;
            case CardCmd.eRelic:
                if (objSeleItem == null)
                    return;

                // The payload is a RelicKey handed to GetRelic.
                GetRelic((RelicKey)objSeleItem);
                objSeleItem = null;
                break;
            case CardCmd.eEgg:
                PlaySoundOneShot("get_reward", 0.15f);
                // An egg queues an eCulture selection of 3 at the front and marks the
                // eNoCultureSurvival quest as failed.
                GC.listCardSelector.Insert(0, CardCmd.eCulture + ",3");
                SettingUI(UIActionType.eCardSelector);
                GC.SetQuestFail(QuestType.eNoCultureSurvival);
                break;
            case CardCmd.eCulture:
                if (objSeleItem == null)
                    return;

                List<PlayerMonsterData> listCultureFactor = new List<PlayerMonsterData>();

                // The payload is cleared before the monster is created, so the guard blocks a
                // repeat press.
                PlayerMonsterData dataCulture = (PlayerMonsterData)objSeleItem;
                objSeleItem = null;

                GC.CreateNewPlayerMonster(dataCulture, false);
                listCultureFactor.Add(dataCulture);

                // In the eTwinsEgg world, a monster whose unit has no recipe is created twice, the
                // second time from a copy, and both are shown as acquired.
                if (GC.CheckPlayerWorld(WorldKey.eTwinsEgg))
                {
                    if (BData.GetUnit(dataCulture.sID).listRecipe.Count == 0)
                    {
                        GC.CreateNewPlayerMonster(dataCulture.copy, false);
                        listCultureFactor.Add(dataCulture.copy);
                    }
                }

                ShowAcquireMonster(listCultureFactor);

                PlaySoundOneShot("PowerUp04_culture", 0.15f);
                // The eBiography relic is set inactive by 1 each time a culture is taken.
                if (GC.CheckRelic(RelicKey.eBiography))
                    GC.InActiveRelic(RelicKey.eBiography, 1);

                SettingUI(UIActionType.eMonsterSet);
                break;
            case CardCmd.eRoomUpgradeItem:
                if (objSeleItem == null)
                    return;

                // The payload is a room uID; the room is upgraded and then shown with its new
                // state.
                GC.UpgradePlayerAreaRoom(GC.GetPlayerAreaData((long)objSeleItem));
                ShowUpgradeRoom(GC.GetPlayerAreaData((long)objSeleItem));
                objSeleItem = null;

                WaitAndSettingUIUnder(0f, 0.25f, 2f, 1f, true);
                break;
            case CardCmd.eMonUpgradeItem:
                if (objSeleItem == null)
                    return;

                SetTopDesc(false, string.Empty);
                // A monster upgrade also costs one dungeon action point.
                GC.UpgradePlayerMonster((PlayerMonsterData)objSeleItem);
                GC.nAPDungeon--;
                ShowUpgradeMonster((PlayerMonsterData)objSeleItem);
                objSeleItem = null;

                WaitAndSettingUIUnder(0f, 0.25f, 2f, 1f, true);
                break;
            case CardCmd.eMonChangeItem:
                if (objSeleItem == null)
                    return;

                // Picks a random unlocked unit to replace the monster, rerolling while it matches
                // the current sID or is eHeroFallen; with only one unlocked unit no reroll
                // happens.
                List<UnitData> listUnlock = BData.listUnlockMonster;
                PlayerMonsterData dataChange = GC.GetPlayerMonster((long)objSeleItem);
                objSeleItem = null;

                UnitData unitChange = listUnlock[GC.GetRandom(0, listUnlock.Count)];
                while (listUnlock.Count > 1 && (unitChange.sID == dataChange.sID || unitChange.eUnitType == UnitType.eHeroFallen))
                    unitChange = listUnlock[GC.GetRandom(0, listUnlock.Count)];

                GC.ChangePlayerMonster(dataChange, unitChange.sID);

                RefreshBatchMonster();
                NextScene();
                break;
            case CardCmd.eMonPromoteItem:
                if (objSeleItem == null)
                    return;
                
                // The copy keeps the pre-promotion stats for ShowChangeMonster.
                PlayerMonsterData monProItem = GC.GetPlayerMonster((long)objSeleItem);
                PlayerMonsterData copyProItem = monProItem.copy;
                objSeleItem = null;

                int plusMPromoteLevelItem = 0;

                // Below max grade, the monster is raised to max grade and gets 10 levels of exp;
                // already at max grade, it gets 50 levels.
                if (monProItem.nGrade < GC.nMaxGrade)
                {
                    monProItem.nGrade = GC.nMaxGrade;
                    plusMPromoteLevelItem = 10;
                }
                else
                    plusMPromoteLevelItem = 50;

                long gainMProExp = 0;
                // Adds the exp needed for each level from the current one. For example, at level 5
                // with 10 levels, it sums CalcNeedExpMonster for levels 5 through 14, and
                // AutoLevelUpMonster then spends it.
                for (int i = 0; i < plusMPromoteLevelItem; i++)
                    gainMProExp += GC.CalcNeedExpMonster(monProItem.nLevel + i, monProItem.byGrade);
                monProItem.nNewExp += gainMProExp;

                GC.AutoLevelUpMonster(monProItem, true);
                ShowChangeMonster(copyProItem, monProItem);
                WaitAndSettingUIUnder(0f, 0.25f, 2f, 1f, true);
                break;
            case CardCmd.eRoomPromoteItem:
                if (objSeleItem == null)
                    return;

                PlayerAreaData roomData = GC.GetPlayerAreaData((long)objSeleItem);
                objSeleItem = null;

                // Exp grows by 10000 per 100 reference days. For example, nRefDay 99 gives 10000 ×
                // (1 + 0) = 10000, and nRefDay 250 gives 10000 × (1 + 2) = 30000.
                long gainRoomExp = 10000 * (1 + Mathf.FloorToInt((float)GC.nRefDay * 0.01f));

                // The room is upgraded first, then given the exp, then levelled up.
                GC.UpgradePlayerAreaRoom(roomData);
                GC.AddExpPlayerRoom(roomData, gainRoomExp);
                GC.AutoLevelUpRoom(roomData);

                ShowUpgradeRoom(roomData);
                WaitAndSettingUIUnder(0f, 0.25f, 2f, 1f, true);
                break;
            case CardCmd.eRoomChangeItem:
                if (objSeleItem == null)
                    return;

                PlayerAreaData roomChange = GC.GetPlayerAreaData((long)objSeleItem);
                objSeleItem = null;

                List<RoomKey> listRandomRoom = new List<RoomKey>();
                while (listRandomRoom.Count == 0)
                {
                    // Candidates skip altar, prison and recipe rooms and the room's own type.
                    List<RoomKey> listRR = GC.listRandomRoom;

                    for (int i = 0; i < listRR.Count; i++)
                    {
                        RoomData rd = BData.GetRoom(listRR[i]);

                        if (rd.bAlter || rd.bPrison || rd.listRecipe.Count > 0)
                            continue;

                        if (roomChange.eRoomID == listRR[i])
                            continue;

                        listRandomRoom.Add(listRR[i]);
                    }
                }

                PlayerAreaData randomRoom = GC.GetNewPlayerRoom(listRandomRoom[GC.GetRandom(0, listRandomRoom.Count)]);
                // The new room inherits the old room's accumulated exp and is created under the
                // old uID, so it takes the old room's place.
                randomRoom.nNewExp += GC.GetAccuRoomExp(roomChange);
                GC.AutoLevelUpRoom(randomRoom);
                GC.CreateNewPlayerRoom(roomChange.uID, randomRoom);

                RefreshDungeon(false);
                NextScene();
                // After the dungeon refresh, placement is shown again after a 1.8 second delay,
                // and a message names the new room.
                StartCoroutine(ViewBatchRoomMonster(true, 1.8f));
                SetMessageBox(ItemType.eRoom, BData.GetRoom(randomRoom.eRoomID).strName, GC.DIC_KEY.change);
                break;
            case CardCmd.eRoomDestroyPromoteFailItem:
            case CardCmd.eRoomDestroyItem:
                if (objSeleItem == null)
                    return;

                // Both destroy commands carry a room uID and remove that room from the player's
                // areas.
                GC.RemovePlayerArea((long)objSeleItem);
                objSeleItem = null;

                RefreshDungeon(false);

                NextScene();
                break;
            case CardCmd.eRelicDestroyItem:
                if (objSeleItem == null)
                    return;

                // The payload is the RelicKey to remove.
                GC.RemoveRelic((RelicKey)objSeleItem);
                objSeleItem = null;

                NextScene();
                break;
            case CardCmd.eMonDestroyItem:
                if (objSeleItem == null)
                    return;

                // The payload is a monster uID; placement is refreshed because that monster may
                // have been placed.
                GC.RemovePlayerMonster((long)objSeleItem);
                objSeleItem = null;

                RefreshBatchMonster();

                NextScene();
                break;
        }

        // Saves only when the last action tile is an event task and the last event was not a
        // battle. Branches that returned early never reach this.
        if (GC.current.arrLastActionPoint != null && GC.GetTaskCard(GC.current.arrLastActionPoint[0, 0], GC.current.arrLastActionPoint[0, 1]) == TaskKey.eEvent &&
            GC.current.eLastActionEventKey != EventKey.eBattle)
            SaveData();
    }
    /// <summary>
    /// Refresh callback for the compare list: it hides every pooled card, resets the scroll, then
    /// sorts, filters and pages the monsters and rebuilds the visible cards.
    /// </summary>
    public void SortCompareMonster()
    {
        for (int i = 0; i < listMWComposeMon.Count; i++)
            listMWComposeMon[i].gameObject.SetActive(false);

        ScrollRectCompareItems.horizontalNormalizedPosition = 0f;

        List<PlayerMonsterData> mon = new List<PlayerMonsterData>();

        // The sort manager's item list is filled from the player's monsters only on first use, and
        // later refreshes reuse it.
        if (mgrSortMWCompose.objItems == null)
        {
            mgrSortMWCompose.objItems = new List<PlayerMonsterData>(GC.GetPlayerMonsterList());
        }
        mon.AddRange((List<PlayerMonsterData>)mgrSortMWCompose.objItems);

        mgrSortMWCompose.Sort(mon);

        PlayerMonsterData dataEquip = null;

        // In equip mode the demon lord is put first, and a unit already selected stays the equip
        // target.
        if (eCardSelectCmd.Equals(CardCmd.eMonEquipmentSet))
        {
            mon.Insert(0, GC.current.dataMW);

            if (objSeleItem != null && eSeleType == ItemType.eUnit)
                dataEquip = (PlayerMonsterData)objSeleItem;
        }

        List<PlayerMonsterData> filter = mgrFilterMWCompose.Filter(mon);
        // Each page holds one fewer card than the option's per-page count.
        mgrPageMWCompose.RefreshPage(filter.Count, GC.option.nOnPageCount - 1);
        List<PlayerMonsterData> paging = mgrPageMWCompose.Paging(filter);

        // Without an equip target the unit selection is cleared; otherwise the target stays
        // selected.
        if (dataEquip == null)
            SetSelectItem(ItemType.eUnit, null, true);
        else
            SetSelectItem(ItemType.eUnit, dataEquip);
        
        bool isSkillFilter = mgrFilterMWCompose.bSkillFilter;

        for (int i = 0; i < paging.Count; i++)
        {
            var item = GetMWComposeItem();
            item.InitUnitCard(eCardSelectCmd, paging[i], null, false, 0, 0, 0, 0, -1f, 0.8f, mgrFilter: mgrFilterMWCompose);
            // A card shows as clicked when it is in the compose selection or is the equip target.
            item.isClick = (listComposeMon.Contains(paging[i]) || dataEquip == paging[i]);
        }

        // Confirm is shown only once at least one monster is picked or an equip target exists.
        goMWComposeConfirm.SetActive(listComposeMon.Count > 0 || dataEquip != null);
    }

    /// <summary>
    /// 참조용 기물 카드를 업데이트하는 메서드
    /// </summary>
    public void InitCompareList(CardCmd _compareCardCmd, object dataCompare, CardCmd _listCmd)
    {
        // The list command becomes the pending command, so the next OnSelectCard call runs it.
        eCardSelectCmd = _listCmd;

        // Back, confirm and filter start hidden; SortCompareMonster later shows confirm when
        // something is picked.
        goMWComposeBack.SetActive(false);
        goMWComposeConfirm.SetActive(false);
        mgrFilterMWCompose.gameObject.SetActive(false);

        // The compare card shows a monster for eUnitDetail or equipment for eEquipmentDetail; any
        // other command leaves it unchanged.
        if (_compareCardCmd == CardCmd.eUnitDetail)
            itemMWComposeCard.InitUnitCard(_compareCardCmd, (PlayerMonsterData)dataCompare, null);
        else if (_compareCardCmd == CardCmd.eEquipmentDetail)
            itemMWComposeCard.InitEquipmentCard(_compareCardCmd, (PlayerEquipmentData)dataCompare);

        List<PlayerMonsterData> mon = GC.GetPlayerMonsterList();
        int cnt = mon.Count;

        // The count gains one in equip mode because SortCompareMonster inserts the demon lord at
        // the front.
        if (eCardSelectCmd.Equals(CardCmd.eMonEquipmentSet))
            cnt++;

        // The same callback is given to the filter, paging and sort managers, so any change in
        // them rebuilds the list.
        Action actionRefresh = () => { SortCompareMonster(); };

        mgrFilterMWCompose.Init(actionRefresh);
        mgrPageMWCompose.Init(cnt, actionRefresh, mon, false, true, GC.option.nOnPageCount - 1);

        // Only the equip and demon-lord-compose modes set a sub scene and sort key; other list
        // commands leave eNowSceneTypeSub as it was and do not init the sort manager.
        if (eCardSelectCmd.Equals(CardCmd.eMonEquipmentSet))
        {
            eNowSceneTypeSub = SceneType.eMonsterEquipmentSetting;

            mgrSortMWCompose.Init(mgrSortMWCompose.listMonsterSortStan, SortMgr.SortType.eNone, GC.DIC_KEY.monsterSortEquipment,
                                   actionRefresh, mon);
        }
        else if (eCardSelectCmd.Equals(CardCmd.eMWComposeItem))
        {
            eNowSceneTypeSub = SceneType.eMawangCompose;

            mgrSortMWCompose.Init(mgrSortMWCompose.listMonsterSortStan, SortMgr.SortType.eNone, GC.DIC_KEY.monsterSortCompose,
                                   actionRefresh, mon);
        }
    }
    /// <summary>
    /// Leaving during equipment setup or demon-lord compose asks the player to confirm skipping;
    /// any other sub scene advances directly.
    /// </summary>
    public void NextSceneForCompareList()
    {
        if (eNowSceneTypeSub == SceneType.eMonsterEquipmentSetting)
        {
            SetYesOrNo(GC.DIC_KEY.SkipMonEquipSet, BData.GetStrings("UI0170"), false, true);
            return;
        }
        else if (eNowSceneTypeSub == SceneType.eMawangCompose)
        {
            SetYesOrNo(GC.DIC_KEY.SkipMWCompose, BData.GetStrings("UI0171"), false, true);
            return;
        }

        NextScene();
    }
    public void InitTopbarPlayerCardList()
    {
        // The demon lord card comes first, then one card per player monster; all are then set
        // unclicked.
        GetTopbarMonViewListItem().InitUnitCard(CardCmd.ePlayerMonView, GC.current.dataMW, null);

        List<PlayerMonsterData> listPlayerMonster = GC.GetPlayerMonsterList();
        for (int i = 0; i < listPlayerMonster.Count; i++)
            GetTopbarMonViewListItem().InitUnitCard(CardCmd.ePlayerMonView, listPlayerMonster[i], null);

        AllCardUnClick();
    }
    #endregion

    #region Compose
    public void InitMonsterComposeList()
    {
        // Sets eMonComposeItem as pending so confirming runs the compose branch. The managers
        // receive monster uIDs rather than monster data.
        eCardSelectCmd = CardCmd.eMonComposeItem;

        List<long> listMon = GC.GetPlayerMonsterListByUID();
        Action actionRefresh = () => { SortMonsterComposeList(); };

        mgrFilterMonsterCompose.Init(actionRefresh);
        mgrPageMonsterCompose.Init(listMon.Count, actionRefresh, listMon);
        mgrSortMonsterCompose.Init(mgrSortMonsterCompose.listMonsterSortStan, SortMgr.SortType.eNone, GC.DIC_KEY.monsterComposeList,
                                   actionRefresh, listMon);
        
        eNowSceneTypeSub = SceneType.eMonsterCompose;
    }

    /// <summary>
    /// While monster compose is open, leaving asks to confirm the skip; otherwise the scene
    /// advances.
    /// </summary>
    public void NextSceneFroMonsterCompose()
    {
        if (eNowSceneTypeSub == SceneType.eMonsterCompose)
        {
            SetYesOrNo("SkipMonCompose", BData.GetStrings("UI0172"), false, true);
            return;
        }

        NextScene();
    }

    #endregion
}
