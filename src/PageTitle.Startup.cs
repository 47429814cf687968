/*
 * Prepares the title screen when it loads. Awake restores saved player data, repairs the stored
 * layout and succession records, and fills in the localized labels. Start then builds the working
 * lists that the title menus edit, copying the ban lists and the monster and room succession
 * candidates out of GC.current. Because Awake runs before Start, the merged dictSaveMonster and
 * dictSaveRoom that Start reads are already pruned. The pool getters hand out list items for
 * scroll views, and the nMWSkin setter keeps the selected skin, its preview animators and the
 * arrow buttons in step.
 */
using CC;
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class pageTitle : UIMgr
{
    /// <summary>
    /// Index into listMWSkin for the skin on show. The setter expects 0 &lt;= value &lt;
    /// listMWSkin.Count, and it also stores that skin as the choice for eSelectedMawang in
    /// dictMWSkin.
    /// </summary>
    public int nMWSkin
    {
        get
        {
            return nMWSkinIdx;
        }
        set
        {
            nMWSkinIdx = value;
            dictMWSkin[eSelectedMawang] = listMWSkin[nMWSkin];
            UnitSkinData dataSkin = BData.GetUnitSkinData(listMWSkin[nMWSkin]);
            // The UI variant of the skin's animator is loaded by adding "_UI" to its controller
            // name.
            aniMW.runtimeAnimatorController = ResourceMgr.GetUnitController(dataSkin.strController + "_UI");
            txtMWName.text = 
                dataSkin.strName;
            // Arrows appear only where a neighbouring skin exists. With three skins, index 0 shows
            // only the right arrow, index 1 shows both and index 2 shows only the left.
            goMWSkinChangeLeft.SetActive(listMWSkin.Count > 0 && nMWSkinIdx - 1 >= 0);
            goMWSkinChangeRight.SetActive(listMWSkin.Count > 0 && 
                nMWSkinIdx + 1 < listMWSkin.Count);
            // The neighbour previews follow the arrows, so the animator lookups below run only
            // when index - 1 or index + 1 is inside the list.
            imgNextSkin.gameObject.SetActive(goMWSkinChangeRight.activeSelf);
            imgPreviousSkin.gameObject.SetActive(goMWSkinChangeLeft.activeSelf);
            if (imgPreviousSkin.gameObject.activeSelf)
            {
                aniPreviousSkin.runtimeAnimatorController = BData.GetUnitSkinData(listMWSkin[nMWSkinIdx - 1]).animator;
            }
            if (imgNextSkin.gameObject.activeSelf)
            {
                aniNextSkin.runtimeAnimatorController = BData.GetUnitSkinData(listMWSkin[nMWSkinIdx + 1]).animator;
            }
        }
    }
    /// <summary>
    /// Pool getter that returns the first inactive icon. Otherwise it clones listMWIcon[0] under
    /// the same parent, with unit scale and the same local position, and adds the clone to the
    /// pool. listMWIcon must hold at least one item to serve as the template. A clone is made only
    /// when every item is active, so it copies an active template and comes back already active.
    /// </summary>
    ScrollItemMawang nextMWIcon
    {
      get
      {
        for (int i = 0; 
            i < listMWIcon.Count; i++)
        {
            if (listMWIcon[i].gameObject.activeSelf == false) return listMWIcon[i];
        }
        var newClone = GameObject.Instantiate(listMWIcon[0].gameObject);
        var rt = newClone.transform as RectTransform;
        newClone.transform.SetParent(listMWIcon[0].transform.parent, false);
        newClone.transform.localScale = new Vector2(1,1);
        newClone.transform.localPosition = listMWIcon[0].transform.localPosition;
        var tmpClass = newClone.GetComponent<ScrollItemMawang>();
        listMWIcon.Add(tmpClass);
        return tmpClass;
      }
    }
    /// <summary>
    /// Same reuse-or-clone pool as nextMWIcon, but over plain GameObjects. Each new clone is also
    /// sized to a height of 100 along its current anchors.
    /// </summary>
    GameObject nextMWRebirthChar
    {
      get
      {
        for (int i = 0; 
            i < listMWRebirthCharItem.Count; i++)
        {
          if (listMWRebirthCharItem[i].gameObject.activeSelf == false)
            return listMWRebirthCharItem[i];
        }
        var newClone = GameObject.Instantiate(listMWRebirthCharItem[0].gameObject);
        newClone.transform.SetParent(listMWRebirthCharItem[0].transform.parent,
            false);
        newClone.transform.localScale = new Vector2(1,1);
        newClone.transform.localPosition = listMWRebirthCharItem[0].transform.localPosition;
        var rt = newClone.transform as RectTransform;
        rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100);
        listMWRebirthCharItem.Add(newClone);
        return newClone;
      }
    }
    /// <summary>
    /// Reuse-or-clone pool for power rows. listMWPowerItem[0] is the template and must exist.
    /// </summary>
    PowerElt nextMWPower
    {
      get
      {
        for (int i = 0; 
            i < listMWPowerItem.Count; i++)
        {
          if (listMWPowerItem[i].gameObject.activeSelf == false)
            return listMWPowerItem[i];
        }
        var newClone = GameObject.Instantiate(listMWPowerItem[0].gameObject);
        var rt = newClone.transform as RectTransform;
        newClone.transform.SetParent(listMWPowerItem[0].transform.parent,
            false);
        newClone.transform.localScale = new Vector2(1,1);
        newClone.transform.localPosition = listMWPowerItem[0].transform.localPosition;
        var tmpClass = newClone.GetComponent<PowerElt>();
        listMWPowerItem.Add(tmpClass);
        return tmpClass;
      }
    }
    /// <summary>
    /// Reuse-or-clone pool for room succession cards, using listRoomSucc[0] as the template.
    /// </summary>
    ScrollItemSuccPlayerRoom nextRoomSuccCard
    {
      get
      {
        ScrollItemSuccPlayerRoom selectedObj = null;
        for (int i = 0; 
            i < listRoomSucc.Count; i++)
        {
          if (listRoomSucc[i].gameObject.activeSelf == false)
            return listRoomSucc[i];
        }
        var newClone = GameObject.Instantiate(listRoomSucc[0].gameObject);
        var rt = newClone.transform as RectTransform;
        newClone.transform.SetParent(listRoomSucc[0].transform.parent, false);
        newClone.transform.localScale = new Vector2(1,1);
        newClone.transform.localPosition = listRoomSucc[0].transform.localPosition;
        selectedObj = newClone.GetComponent<ScrollItemSuccPlayerRoom>();
        listRoomSucc.Add(selectedObj);
        return selectedObj;
      }
    }
    /// <summary>
    /// Reuse-or-clone pool for monster succession cards, using listMonsterSucc[0] as the template.
    /// Awake hides every entry, so after Awake the first call reuses index 0.
    /// </summary>
    ScrollItemSuccPlayerMon nextSuccCard
    {
      get
      {
        ScrollItemSuccPlayerMon selectedObj = null;
        for (int i = 0; 
            i < listMonsterSucc.Count; i++)
        {
          if (listMonsterSucc[i].gameObject.activeSelf == false)
            return listMonsterSucc[i];
        }
        var newClone = GameObject.Instantiate(listMonsterSucc[0].gameObject);
        var rt = newClone.transform as RectTransform;
        newClone.transform.SetParent(listMonsterSucc[0].transform.parent,
            false);
        newClone.transform.localScale = new Vector2(1,1);
        newClone.transform.localPosition = listMonsterSucc[0].transform.localPosition;
        selectedObj = newClone.GetComponent<ScrollItemSuccPlayerMon>();
        listMonsterSucc.Add(selectedObj);
        return selectedObj;
      }
    }
    /// <summary>
    /// Reuse-or-clone pool for ban list entries, using listBanItemList[0] as the template.
    /// </summary>
    public DicItem nextBanItem
    {
      get
      {
        for (int i = 0; 
            i < listBanItemList.Count; i++)
        {
          if (listBanItemList[i].gameObject.activeSelf == false)
            return listBanItemList[i];
        }
        var newClone = GameObject.Instantiate(listBanItemList[0].gameObject);
        var rt = newClone.transform as RectTransform;
        rt.SetParent(listBanItemList[0].transform.parent, false);
        rt.localScale = Vector2.one;
        rt.localPosition = listBanItemList[0].transform.localPosition;
        var banItem = newClone.GetComponent<DicItem>();
        listBanItemList.Add(banItem);
        return banItem;
      }
    }

    /// <summary>
    /// Reuse-or-clone pool for custom difficulty rows, using listCustomDifficultItem[0] as the
    /// template.
    /// </summary>
    public ScrollItemCustomDifficult nextCustomDifficultItem
    {
        get
        {
            for (int i = 0; i < listCustomDifficultItem.Count; i++)
            {
                if (listCustomDifficultItem[i].gameObject.activeSelf == false)
                    return listCustomDifficultItem[i];
            }
            var newClone = GameObject.Instantiate(listCustomDifficultItem[0].gameObject);
            var rt = newClone.transform as RectTransform;
            rt.SetParent(listCustomDifficultItem[0].transform.parent, false);
            rt.localScale = Vector2.one;
            rt.localPosition = listCustomDifficultItem[0].transform.localPosition;
            var customDifficltItem = newClone.GetComponent<ScrollItemCustomDifficult>();
            listCustomDifficultItem.Add(customDifficltItem);
            return customDifficltItem;
        }
    }
    protected override void Awake()
    {
      base.Awake();
      // obj is set before the save data loads, and Start reads its RectTransform for the screen
      // size.
      obj = this;
      SaveManager.PlayerDataLoad();

      imgAttendBell.gameObject.SetActive(false);
      imgAttendComplete.gameObject.SetActive(false);

      // With at least one attendance record, the last entry is parsed and the next allowed
      // attendance time is derived from it for GC.dateTargetAttendTime. With no records, that
      // field keeps its previous value.
      if (GC.current.listAttend.Count > 0)
      {
          string temp = (string)GC.current.listAttend[GC.current.listAttend.Count - 1];
          DateTime dateTarget = GC.ConvertStringToDateTime(temp);
          dateTarget = GC.GetNextAttendDateTime(dateTarget);
          GC.dateTargetAttendTime = dateTarget;
      }

      // Below the count the attend button stays white with the normal label. At 28 or more it
      // turns gray and the completion mark shows.
      if (GC.current.listAttend.Count < 28)                  //출석 28일 기본고유값
      {
          imgAttend.color = Color.white;
          textAttend.text = BData.GetStrings("ui_attend");
      }
      else
      {
          imgAttend.color = Color.gray;
          imgAttendComplete.gameObject.SetActive(true);
          textAttend.text = BData.GetStrings("ui_attend_complete");
      }
      
      BData.ResetMWUnlockItem();
      GC.RefreshRebirthStoreFactor(true);
    CallUploadQuest();
    InitState();

      // Language option 2 allows skill names of up to 13 characters; every other language gets 7.
      if (GC.option.nLanguage == 2)
      {
          GC.nMaxSkillNameLenght = 13;
      }
      else
      {
          GC.nMaxSkillNameLenght = 7;
      }

      #region 셋업에 영역 지정 관련 코드.
      // Column x = -1 must hold exactly the rows y = 1, 0 and -1. Other rows in that column are
      // collected for deletion, the first entry found for each of the three rows is cleared to
      // eNone, and missing rows are created below. Example: entries at (-1,2) and (-1,0) leave
      // (-1,0) emptied, remove (-1,2), and add (-1,1) and (-1,-1).
      bool bFindUP = false;
      bool bFindCenter = false;
      bool bFindDown = false;
      List<long> listDelete = new List<long>();
      foreach (var temp in GC.current.dictAreaBlueprint)
      {
        if(temp.Value.nGridX == -1 && temp.Value.nGridY != 1 && temp.Value.nGridY != 0 && temp.Value.nGridY != -1)
        {
          listDelete.Add(temp.Key);
          continue;
        }
        if (!bFindUP && temp.Value.nGridX == -1 && temp.Value.nGridY == 1)
        {
          bFindUP = true;
          temp.Value.eRoomID = RoomKey.eNone;
        }
        if (!bFindCenter && temp.Value.nGridX == -1 && temp.Value.nGridY == 0)
        {
          bFindCenter = true;
          temp.Value.eRoomID = RoomKey.eNone;
        }
        if (!bFindDown && temp.Value.nGridX == -1 && temp.Value.nGridY == -1)
        {
          bFindDown = true;
          temp.Value.eRoomID = RoomKey.eNone;
        }
      }
      // Removal waits until the foreach has ended, because the collection cannot be changed while
      // it is being enumerated.
      for(int i = 0; i < listDelete.Count; i++)
        GC.current.dictAreaBlueprint.Remove(listDelete[i]);
      if (!bFindUP)
      {
        GC.SetAreaBlueprint(-1, 1, RoomKey.eNone);
      }
      if (!bFindCenter)
      {
        GC.SetAreaBlueprint(-1, 0, RoomKey.eNone);
      }
      if (!bFindDown)
      {
        GC.SetAreaBlueprint(-1, -1, RoomKey.eNone);
      }
      #endregion
        textBeyondCategory_1_Title.text = BData.GetStrings("ui_training");
        textBeyondCategory_2_Title.text = BData.GetStrings("ui_conquest");
        textBeyondCategory_3_Title.text = BData.GetStrings("ui_governance");
        textBeyondCategory_4_Title.text = BData.GetStrings("ui_assistance");
        textSelectBan.text = BData.GetStrings("UI0024");
        textRushBattleDesc.text = BData.GetStrings("ui_rush_desc");
      textNewGame.text = BData.GetStrings("UI0116");
      textContinue.text = BData.GetStrings("UI0117");
      textRetire.text = BData.GetStrings("UI0142");
      textDictionary.text = BData.GetStrings("UI0118");
      textOption.text = BData.GetStrings("UI0119");
      textQuit.text = BData.GetStrings("UI0120");
      textRebirthStore.text = BData.GetStrings("UI0216");
      textCloud.text = BData.GetStrings("UI0296");
      textLeader.text = BData.GetStrings("UI0297");
      textAhieve.text = BData.GetStrings("UI0047");
      textRestorePurchase.text = BData.GetStrings("UI0298");
      textSaveTitle.text = BData.GetStrings("UI0309");
      textNext.text = BData.GetStrings("UI0161");
      textBack.text = BData.GetStrings("UI0203");
      textCloseBanDetail.text = BData.GetStrings("UI0025");
      textAddBanDetail.text = BData.GetStrings("UI0321");
      textBanCntTitle.text = BData.GetStrings("UI0321");
      textGameStart.text = BData.GetStrings("UI0323");
      textNormalBattleDesc.text = BData.GetStrings("UI0343");
      textChallengeBattleDesc.text = BData.GetStrings("UI0344");
      textShowChallengeBtn.text = BData.GetStrings("UI0101");
      textBattlePreviewGotoSucc.text = BData.GetStrings("UI0313");
      textBattlePreviewGotoContainer.text = BData.GetStrings("UI0309");
      textBattlePreviewGotoBan.text = BData.GetStrings("UI0321");
      textCustomDifficultTitle.text = BData.GetStrings("ui_custom_difficult");
      textCustomDifficultDesc.text = BData.GetStrings("ui_custom_difficult_desc");
      textCustomDifficultTotalPer.text = BData.GetStrings("ui_add_exp");
        // No challenge is selected on entry, and the three preview shortcut labels start hidden.
        eSelectChallengeKey = ChallengeBattleKey.eNone;
        textBattlePreviewGotoBan.gameObject.SetActive(false);
        textBattlePreviewGotoContainer.gameObject.SetActive(false);
        textBattlePreviewGotoSucc.gameObject.SetActive(false);
      // Time scale is set back to 1 so that animations and scaled-time waits on this screen run at
      // normal speed.
      Time.timeScale = 1;

      // A run in progress shows Continue and Retire and hides New Game; otherwise only New Game
      // remains.
      if (GC.CheckPlaying(GC.current) == true)
      {
        textNewGame.gameObject.SetActive(false);
      }
      else
      {
        textContinue.gameObject.SetActive(false);
        textRetire.gameObject.SetActive(false);
      }
      Application.targetFrameRate = 60;
      // VIP players get a trailing period on the version text.
      GC.strVersion = "Build 10302" + (GC.isVIP ? "." : String.Empty);
      textVersion.text = GC.strVersion;
      goGPGS.SetActive(true);
      goRestorePurchase.SetActive(false);
      // These two skins and the relic are added only if absent, so each one appears at most once
      // however often Awake runs.
      if (!GC.current.listUnlockUnitSkin.Contains(UnitSkinKey.eLilithBikini))
          GC.current.listUnlockUnitSkin.Add(UnitSkinKey.eLilithBikini);
      if (!GC.current.listUnlockUnitSkin.Contains(UnitSkinKey.eElizabethBikini))
          GC.current.listUnlockUnitSkin.Add(UnitSkinKey.eElizabethBikini);

      if (!GC.current.listUnlockRelic.Contains(RelicKey.eFriendshipSeal))
          GC.current.listUnlockRelic.Add(RelicKey.eFriendshipSeal);

      goLanguageList.SetActive(false);
      LanguageButton.gameObject.SetActive(false);
      // CallUploadQuest already ran above; this second call happens only when GPGSMgr reports a
      // login.
      if (GPGSMgr.isLogin) CallUploadQuest();
      // Saved monsters enter dictSaveMonster with value 0, and succession monsters with value 1.
      // Rooms go into dictSaveRoom the same way. Start later splits them back apart by that value.
      for (int i = 0; i < GC.current.listSaveMonster.Count; i++)
          GC.current.dictSaveMonster.Add(GC.current.listSaveMonster[i], 0);
      for (int i = 0; i < GC.current.listSuccMonster.Count; i++)
          GC.current.dictSaveMonster.Add(GC.current.listSuccMonster[i], 1);
    for (int i = 0; i < GC.current.listSaveRoom.Count; i++)
      GC.current.dictSaveRoom.Add(GC.current.listSaveRoom[i], 0);
    for (int i = 0; i < GC.current.listSuccRoom.Count; i++)
      GC.current.dictSaveRoom.Add(GC.current.listSuccRoom[i], 1);
    // The source lists are emptied once their entries are moved, which leaves the dictionaries as
    // the only holders of these records.
    GC.current.listSaveMonster.Clear();
    GC.current.listSuccMonster.Clear();
    GC.current.listSaveRoom.Clear();
    GC.current.listSuccRoom.Clear();
      // Keys are copied first so that entries can be removed after the scan. Any monster whose
      // unit data is an event unit, or is not inheritable, is dropped.
      List<PlayerMonsterData> removeKey = new List<PlayerMonsterData>(GC.current.dictSaveMonster.Keys);
      List<PlayerMonsterData> removeList = new List<PlayerMonsterData>();
      for(int i = 0; i < removeKey.Count; i++)
      {
          UnitData unitData = BData.GetUnit(removeKey[i].sID);
          
          if (unitData.bEvent) { removeList.Add(removeKey[i]); }
          else if (!unitData.bInherit) { removeList.Add(removeKey[i]); }
      }
      for (int i = 0; i < removeList.Count; i++)
      {
        GC.current.dictSaveMonster.Remove(removeList[i]);
      }
      // Rooms get the same pruning: event rooms and non-inheritable rooms are removed from
      // dictSaveRoom.
      List<PlayerAreaData> removeKeyRoom = new List<PlayerAreaData>(GC.current.dictSaveRoom.Keys);
      List<PlayerAreaData> removeListRoom = new List<PlayerAreaData>();
      for (int i = 0; i < removeKeyRoom.Count; i++)
      {
          RoomData unitData = BData.GetRoom(removeKeyRoom[i].eRoomID);

          if (unitData.bEvent) { removeListRoom.Add(removeKeyRoom[i]); }
          else if (!unitData.bInherit) { removeListRoom.Add(removeKeyRoom[i]); }
      }
      for (int i = 0; i < removeListRoom.Count; i++)
      {
        GC.current.dictSaveRoom.Remove(removeListRoom[i]);
      }
      // A ban on monster 21 also bans 20 if 20 is not yet banned. Start later leaves 21 out of the
      // editable ban list while 20 stays in it.
      if (GC.current.listBanMonster.Contains((short)21) && !GC.current.listBanMonster.Contains((short)20))
        GC.current.listBanMonster.Add(20);
      //선별된 몹들 다 제거하기.
      GC.fCardClickTime = 0;
      // Every pooled succession card is hidden and unclicked, and the click timer is reset, so the
      // picker opens empty.
      for (int i = 0; i < listMonsterSucc.Count; i++)
      {
        listMonsterSucc[i].gameObject.SetActive(false);
        listMonsterSucc[i].itemCard.isClick = false;
      }
      for (int i = 0; i < listRoomSucc.Count; i++)
      {
        listRoomSucc[i].gameObject.SetActive(false);
        listRoomSucc[i].itemCard.isClick = false;
      }
      GC.RefreshHaveUnitSkill();
    }



    protected override void Start()
    {
      base.Start();
      // Screen width and height are taken from this page's root RectTransform, in its local UI
      // units.
      var rt = obj.transform as RectTransform;
      GC.fScreenWidth = rt.rect.width;
      GC.fScreenHeight = rt.rect.height;

      PlayMusic("intro");
      StartCoroutine(ShowTitle());
      // The three menu panels are registered in this order before SetPanel picks the one for the
      // stored state.
      listMenu.Add(goMainMenu);
      listMenu.Add(goCharSelect);
      listMenu.Add(goDiffSelect);
      GC.listCardSelector.Clear();
      GC.listDungeonSetData.Clear();
      GC.listRoomComponentSetData.Clear();
      
      SetPanel((State)StateMgr.nowState);
      BData.PlayerUnlockDataSetting();
      // The current difficulty must be one of the values in BData.dictDifficult. If it is not,
      // IndexOf returns -1 and the index on the next line throws.
      listDiffData = new List<DifficultData>(BData.dictDifficult.Values);
      nTempDifficultIdx = listDiffData.IndexOf(BData.GetDifficultData(GC.nDifficult));
      nTempDiff = listDiffData[nTempDifficultIdx].nLevel;
      
      // Bans on grade 4 relics and on event relics are lifted. Example: a ban list holding one
      // grade 4 relic and one grade 2 non-event relic keeps only the latter.
      List<RelicKey> relicRemove = new List<RelicKey>();
      for (int i = 0; i < GC.current.listBanRelic.Count; i++)
      {
          RelicData data = BData.GetRelic(GC.current.listBanRelic[i]);
          if (data.byGrade == 4)
          {
              relicRemove.Add(GC.current.listBanRelic[i]);
          }
          else if (data.bEvent) relicRemove.Add(GC.current.listBanRelic[i]);
      }
      for (int i = 0; i < relicRemove.Count; i++)
          GC.current.listBanRelic.Remove(relicRemove[i]);

      // Each saved monster gets a fresh uID from the eMonsterUID counter and is sorted by its
      // stored value. Value 0 goes to the save list, 1 goes to the selected succession list, and
      // any other value goes to neither. The key objects themselves are changed.
      List<PlayerMonsterData> playerMonsterKey = new List<PlayerMonsterData>(GC.current.dictSaveMonster.Keys);
      for (int i = 0; i < playerMonsterKey.Count; i++)
      {
        PlayerMonsterData data = playerMonsterKey[i];
        int success = GC.current.dictSaveMonster[data];
        data.uID = GC.AddLong(ValueKey.eMonsterUID, 1);
        if (success == 0) listSelectSaveMonsterData.Add(data);
        else if (success == 1) listSelectMonsterData.Add(data);
      }

      // Rooms follow the same split, taking their ids from the eBluePrintUID counter.
      List<PlayerAreaData> playerRoomKey = new List<PlayerAreaData>(GC.current.dictSaveRoom.Keys);
      for (int i = 0; i < playerRoomKey.Count; i++)
      {
        PlayerAreaData data = playerRoomKey[i];
        int success = GC.current.dictSaveRoom[data];
        data.uID = GC.AddLong(ValueKey.eBluePrintUID, 1);
        if (success == 0) listSelectSaveRoomData.Add(data);
        else if (success == 1) listSelectRoomData.Add(data);
      }
      listSelectBanMonster.AddRange(GC.current.listBanMonster);
      // Monster 21 stays in GC.current's ban list but is kept out of the editable selection.
      if (listSelectBanMonster.Contains((short)21)) listSelectBanMonster.Remove((short)21);
      listSelectBanUnlockMonster.AddRange(GC.current.listBanUnlockMonster);
      listSelectBanRelic.AddRange(GC.current.listBanRelic);
      listSelectBanUnlockRelic.AddRange(GC.current.listBanUnlockRelic);
      listSelectBanRoom.AddRange(GC.current.listBanRoom);
      listSelectBanUnlockRoom.AddRange(GC.current.listBanUnlockRoom);
      listSelectBanUnlockEquip.AddRange(GC.current.listBanUnlockEquip);
      listSelectBanUnlockSkill.AddRange(GC.current.listBanUnlockSkill);
      listSelectBanUnlockEvent.AddRange(GC.current.listBanUnlockEvent);
      listSelectBanEvent.AddRange(GC.current.listBanEvent);
      listSelectBanSkill.AddRange(GC.current.listBanSkill);

      // Monsters with any recipe entry, fallen heroes and event monsters are taken out of the
      // selectable ban list. The unlock ban list is filtered the same way next.
      List<short> banMonsterKey = new List<short>();
      for (int i = 0; i < listSelectBanMonster.Count; i++)
      {
        var tempUnit = BData.GetUnit(listSelectBanMonster[i]);
        if (tempUnit.listRecipe.Count > 0) banMonsterKey.Add(listSelectBanMonster[i]);
        else if (tempUnit.eUnitType == UnitType.eHeroFallen) banMonsterKey.Add(listSelectBanMonster[i]);
        else if (tempUnit.bEvent) banMonsterKey.Add(listSelectBanMonster[i]);
      }
      for (int i = 0; i < banMonsterKey.Count; i++)
        if (listSelectBanMonster.Contains(banMonsterKey[i])) listSelectBanMonster.Remove(banMonsterKey[i]);

      banMonsterKey.Clear();

      for (int i = 0; i < listSelectBanUnlockMonster.Count; i++)
      {
        var tempUnit = BData.GetUnit(listSelectBanUnlockMonster[i]);
        if (tempUnit.listRecipe.Count > 0) banMonsterKey.Add(listSelectBanUnlockMonster[i]);
        else if (tempUnit.eUnitType == UnitType.eHeroFallen) banMonsterKey.Add(listSelectBanUnlockMonster[i]);
        else if (tempUnit.bEvent) banMonsterKey.Add(listSelectBanUnlockMonster[i]);
      }
      for (int i = 0; i < banMonsterKey.Count; i++)
        if (listSelectBanUnlockMonster.Contains(banMonsterKey[i])) listSelectBanUnlockMonster.Remove(banMonsterKey[i]);

      // Rooms with any recipe entry, rooms flagged bAlter or bPrison, and event rooms are taken
      // out of both selectable room ban lists.
      List<RoomKey> banRoomKey = new List<RoomKey>();
      for (int i = 0; i < listSelectBanRoom.Count; i++)
      {
        var tempUnit = BData.GetRoom(listSelectBanRoom[i]);
        if (tempUnit.listRecipe.Count > 0) banRoomKey.Add(listSelectBanRoom[i]);
        else if (tempUnit.bAlter || tempUnit.bPrison) banRoomKey.Add(listSelectBanRoom[i]);
        else if (tempUnit.bEvent) banRoomKey.Add(listSelectBanRoom[i]);
      }
      for (int i = 0; i < banRoomKey.Count; i++)
        if (listSelectBanRoom.Contains(banRoomKey[i])) listSelectBanRoom.Remove(banRoomKey[i]);

      banRoomKey.Clear();

      for (int i = 0; i < listSelectBanUnlockRoom.Count; i++)
      {
        var tempUnit = BData.GetRoom(listSelectBanUnlockRoom[i]);
        if (tempUnit.listRecipe.Count > 0) banRoomKey.Add(listSelectBanUnlockRoom[i]);
        else if (tempUnit.bAlter || tempUnit.bPrison) banRoomKey.Add(listSelectBanUnlockRoom[i]);
        else if (tempUnit.bEvent) banRoomKey.Add(listSelectBanUnlockRoom[i]);
      }
      for (int i = 0; i < banRoomKey.Count; i++)
        if (listSelectBanUnlockRoom.Contains(banRoomKey[i])) listSelectBanUnlockRoom.Remove(banRoomKey[i]);

      // Each owned monster is copied, with its level, experience, upgrades, equipment, torture
      // flag and battle area reset. isSuccession survives only when sID > 0 and the unit is
      // inheritable. The conditional binds looser than &&, and short-circuiting keeps GetUnit from
      // running when sID <= 0.
      List<PlayerMonsterData> succMonsterData = new List<PlayerMonsterData>();
      listAllMonster = new List<PlayerMonsterData>();
      var monsterList = GC.GetPlayerMonsterList(false);
      for (int i = 0; i < monsterList.Count; i++)
      {
        PlayerMonsterData playerMonster = monsterList[i].copy;
        playerMonster.uBattleAreaUID = 0;
        playerMonster.nNewExp = 0;
        playerMonster.nLevel = 0;
        playerMonster.bUpgrade = false;
        playerMonster.isTorture = false;
        playerMonster.nUpgrade = 0;
        playerMonster.dictLevelUp.Clear();
        playerMonster.listNewEquipment.Clear();

        playerMonster.isSuccession = playerMonster.sID > 0 && (BData.GetUnit(playerMonster.sID).bInherit) ? playerMonster.isSuccession : false;
        
        listAllMonster.Add(playerMonster);
        if (playerMonster.isSuccession)
        {
          succMonsterData.Add(playerMonster);
        }
      }
      // Rooms go through the same reset: level, experience and upgrades are cleared, and each gets
      // fresh component data and an empty monster batch list. isSuccession survives only for a
      // real, inheritable room.
      List<PlayerAreaData> successAreaData = new List<PlayerAreaData>();
      listAllRoom = new List<PlayerAreaData>();
      var roomList = GC.GetBluePrintList(true);
      for (int i = 0; i < roomList.Count; i++)
      {
        PlayerAreaData playerArea = roomList[i].copy;
        playerArea.nNewExp = 0;
        playerArea.nLevel = 0;
        playerArea.nUpgrade = 0;
        playerArea.bRoomUpgrade = false;
        playerArea.dataRoomComponent = new PlayerRoomComponentData();
        playerArea.listBatchMonster = new List<long>();
        playerArea.isSuccession = playerArea.eRoomID != RoomKey.eNone && (int)playerArea.eRoomID != 0 && (BData.GetRoom(playerArea.eRoomID).bInherit) ? playerArea.isSuccession : false;
        
        listAllRoom.Add(playerArea);
        if (playerArea.isSuccession)
        {
          successAreaData.Add(playerArea);
        }
      }
      // The listAll lists end up holding the owned copies plus the saved and selected records from
      // the dictionaries. The owned copies still flagged isSuccession also join the selected
      // lists.
      listAllMonster.AddRange(listSelectSaveMonsterData);
      listAllMonster.AddRange(listSelectMonsterData);
      listAllRoom.AddRange(listSelectSaveRoomData);
      listAllRoom.AddRange(listSelectRoomData);

      listSelectMonsterData.AddRange(succMonsterData);
      listSelectRoomData.AddRange(successAreaData);
      // 계승 방 유칙 관련 코드.
      List<PlayerAreaData> newSuccRooms = new List<PlayerAreaData>();
      // Filters the selected rooms. Empty slots and non-inheritable rooms lose isSuccession and
      // drop out, and a bUnique room is kept only the first time its key appears. Example: two
      // entries of the same unique room keep the first and clear the flag on the second. Only
      // rooms go through this uniqueness pass.
      List<RoomKey> checkUnique = new List<RoomKey>();
      for (int i = 0; i < listSelectRoomData.Count; i++)
      {
        var tempRoom = BData.GetRoom(listSelectRoomData[i].eRoomID);
        if (listSelectRoomData[i].eRoomID == RoomKey.eNone || (int)listSelectRoomData[i].eRoomID == 0)
          listSelectRoomData[i].isSuccession = false;
        else if (!tempRoom.bInherit)
        {
          listSelectRoomData[i].isSuccession = false;
        }
        else if(tempRoom.bUnique && checkUnique.Contains(listSelectRoomData[i].eRoomID))
        {
          listSelectRoomData[i].isSuccession = false;
        }
        else
        {
          newSuccRooms.Add(listSelectRoomData[i]);
          if(tempRoom.bUnique) checkUnique.Add(listSelectRoomData[i].eRoomID);
        }
      }
      listSelectRoomData.Clear();
      listSelectRoomData.AddRange(newSuccRooms);
      listChallengeData = new List<ChallengeBattleData>(BData.dictChallengeBattle.Values);

      Tutorial.CloseTutorial();
      // The battle mode starts as normal and switches to rush only when the saved run used rush.
      eSelectBattleMode = BattleMode.eNormal;
      if (GC.current.eBattleMode == BattleMode.eRush)
      {
          eSelectBattleMode = BattleMode.eRush;
      }
      // Any running click animation is stopped before a new one starts on the normal battle frame,
      // so only one runs at a time.
      if (crClick != null)
      {
          StopCoroutine(crClick);
      }
      crClick = StartCoroutine(ClickAnimation(imgNormalBattleFrame, 0.23f, 0.23f, 0.23f));

      eSelectedMawang = GC.current.eMawang;
      rtBackground.anchoredPosition = Vector2.zero;
      listMWKey = new List<MawangKey>(BData.dictMawang.Keys);
      // An eSelectedMawang missing from BData.dictMawang falls back to index 0. The background
      // colour and sprite change only when that index fits their arrays; otherwise they keep their
      // current values.
      int idx = listMWKey.Contains(eSelectedMawang) ? listMWKey.IndexOf(eSelectedMawang) : 0;
      if(idx < BgColor.Length) BGColorImage.color = BgColor[idx];
      if(idx < BgMWSprites.Length) BgMWImage.sprite = BgMWSprites[idx];
      GC.listWaitMessage.Clear();
    dictSetCustomDifficultStat = GC.current.dictCustomDifficult;
  }
}
