/*
 * One tile of a collection screen showing a monster, hero, skill, relic, room, room component,
 * hero upgrade card, event or equipment entry. Each Init method first calls ResetItem to hide
 * every overlay and restore defaults. It then stores the record and its DicKinds, checks the BData
 * unlock lists and GC.current log lists to choose between a lock, a question mark or the real
 * icon, picks a frame sprite, draws grade stars, and saves the frame color in coDefFrame. OnClick
 * uses the stored kind and record to open the matching PopupDic detail, but only while isUnock and
 * isShown are both true.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CC;

public class DicItem : FontMgr
{
	public Button btn;
    public Image Frame;
    public Image ImgItem;
    public Image ImgLock;
    public Image ImgQM;
    public List<Image> listGradeStar;
	public Image sixGradeStar;
    public Image ImgBg;
    public Image imgSkin;

    [HideInInspector]
    public SkillData skillData;
    [HideInInspector]
    public UnitData unitData;
    [HideInInspector]
    public RelicData relicData;
    [HideInInspector]
    public RoomData roomData;
    [HideInInspector]
	public EquipmentData equipmentData;
	[HideInInspector]
	public EventData eventData;
    [HideInInspector]
	public RoomComponentData roomcomponentData;
    [HideInInspector]
	public HeroUpgradeCardData heroupgrade;
    [HideInInspector]
	public DicKinds DicKind;
    public Text textName;
    [HideInInspector]
    public string strTooltip;
    [HideInInspector]
    public bool isUnock = true;
    [HideInInspector]
    public bool isShown = true;
    [HideInInspector]
    public int nItemIdx;

    /// <summary>
    /// Frame color captured at the end of each Init; IsNoFilter restores it after IsFilter has
    /// tinted the frame.
    /// </summary>
    private Color coDefFrame;

    private void Awake()
    {
        // Registers the name label in the listText inherited from FontMgr.
        this.listText.Add(this.textName);
    }

    /// <summary>
    /// Sets the flags back to revealed and hides all icons, stars and the name, so each Init only
    /// switches on what it needs; it also activates the tile. Frame, ImgBg, ImgItem and
    /// listGradeStar are used without null checks and must be assigned, while the other images are
    /// optional.
    /// </summary>
    private void ResetItem()
	{
        isUnock = true;
        isShown = true;
        ImgBg.color = Color.black;
        Frame.color = Color.white;
        if (imgSkin != null)
            imgSkin.gameObject.SetActive(false);
        ImgItem.gameObject.SetActive(false);
        if (ImgLock != null)
            ImgLock.gameObject.SetActive(false);
        if (ImgQM != null)
            ImgQM.gameObject.SetActive(false);
		if (sixGradeStar != null)
			sixGradeStar.gameObject.SetActive (false);
		for (int i = 0; i < listGradeStar.Count; i++)
            listGradeStar[i].gameObject.SetActive(false);
        if (textName != null)
            textName.gameObject.SetActive(false);
        this.gameObject.SetActive(true);

        coDefFrame = Frame.color;
    }

    /// <summary>
    /// Text-only entry: sets the label and stores obj as the record only for the monster and room
    /// kinds, so other kinds keep whatever data fields they had. It does not call ResetItem, so
    /// icons from an earlier Init stay as they were.
    /// </summary>
    public void InitLable(string strLabel, DicKinds eType, object obj = null, int nIdx = 0)
    {
        this.nItemIdx = nIdx;
		DicKind = eType;
        textName.text = strLabel;

        if (eType == DicKinds.eMonster)
		{
            this.unitData = (UnitData)obj;
		}
		else if (eType == DicKinds.eRoom)
		{
            this.roomData = (RoomData)obj;
		}


        // Widens the label to its preferred text width plus 5 units of padding.
        textName.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, textName.preferredWidth + 5.0f);
        if(btn != null)
        {
            btn.enabled = true;
        }

        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows a bare icon and frame with no unlock logic. strFrameColor only acts on "white" and
    /// "gray"; any other value keeps the white set by ResetItem.
    /// </summary>
    public void InitSimple(DicKinds eKind, Sprite spIcon, Sprite spFrame, string strFrameColor = "white", bool bLock = false)
    {
        ResetItem();
        if (eKind == DicKinds.eRoom)
        {
            // Same warm background tint that InitRoom uses for revealed rooms.
            ImgBg.color = new Color(1f, 0.92f, 0.77f);
        }
        if (spIcon == null)
        {
            ImgItem.gameObject.SetActive(false);
        }
        else
        {
            ImgItem.gameObject.SetActive(true);
            ImgItem.sprite = spIcon;
        }

        Frame.sprite = spFrame;
        switch (strFrameColor)
        {
            case "white":
                Frame.color = Color.white;
                break;
            case "gray":
                Frame.color = Color.gray;
                break;
        }
        if (ImgLock != null)
        {
            ImgLock.gameObject.SetActive(bLock);
        }
        this.gameObject.SetActive(true);
        coDefFrame = Frame.color;
    }

    public void InitMonster(DicKinds kind, UnitData _unitData, bool bBlind = true, bool bShowName = false, bool isSkin = false)
    {
        DicKind = kind;
        unitData = _unitData;

        UnitData unitSkinData = GC.GetUnitSkin(_unitData.sID);

        ResetItem();
        // Fallen heroes always count as unlocked. Other units with a non-empty listRecipe are
        // checked against the modified-monster list, and the rest against the plain list. A unit
        // already in listLogUnit counts as unlocked either way.
        bool isUnlock = false;
        if (_unitData.eUnitType == UnitType.eHeroFallen)
            isUnlock = true;
        else
            isUnlock = _unitData.listRecipe.Count > 0 ? BData.listUnlockModiMonster.Contains(_unitData) : BData.listUnlockMonster.Contains(_unitData);

        if (GC.current.listLogUnit != null && GC.current.listLogUnit.Contains(_unitData.sID))
            isUnlock = true;

        // With bBlind, a unit that is not unlocked shows the lock, and an unlocked unit missing
        // from listLogUnit shows the question mark; otherwise, or when bBlind is false, the icon
        // appears. Because being in the log forces isUnlock, a logged unit always reaches the icon
        // branch.
        if (bBlind && !isUnlock)
        {
            isUnock = false;
            ImgLock.gameObject.SetActive(true);
        }
        else if (bBlind && (GC.current.listLogUnit == null || GC.current.listLogUnit.Contains(_unitData.sID) == false))
        {
            isShown = false;
            ImgQM.gameObject.SetActive(true);
        }
        else
        {
            // An icon on the unitSkinData result is used in place of the unit's own icon.
            if (unitSkinData != null && unitSkinData.imgIcon != null)
            {
                ImgItem.sprite = unitSkinData.imgIcon;
                ImgItem.gameObject.SetActive(true);
                // The skin marker needs imgSkin, isSkin, and the unit's sID minus 10000, cast to
                // short, present in listUnlockHeroSkin; for example, sID 10005 checks for 5.
                if (imgSkin != null && isSkin && GC.current.listUnlockHeroSkin.Contains((short)(_unitData.sID - 10000)))
                    imgSkin.gameObject.SetActive(true);
            }
			else if (unitData.imgIcon != null)
            {
				ImgItem.sprite = unitData.imgIcon;
                ImgItem.gameObject.SetActive(true);
                if (imgSkin != null && isSkin && GC.current.listUnlockHeroSkin.Contains((short)(_unitData.sID - 10000)))
                    imgSkin.gameObject.SetActive(true);
			}
        }

        Frame.sprite = ResourceMgr.GetEtcSprite("frame_gold");
		RefreshGradeStar (unitData.byGrade);
        if (textName != null)
        {
            textName.gameObject.SetActive(bShowName);
            textName.text = unitData.strName;
        }
        this.gameObject.SetActive(true);
        coDefFrame = Frame.color;
    }

    /// <summary>
    /// Skills are never locked or hidden: bBlind is not read, and every skill gets the same generic
    /// card sprite. The tile is visible because ResetItem already activated it.
    /// </summary>
    public void InitSkill(DicKinds kind, SkillData _skillData, bool bBlind = true, bool bShowName = false)
    {
        DicKind = kind;
        skillData = _skillData;

        ResetItem();

        ImgItem.sprite = ResourceMgr.GetEtcSprite("CardSkill");
        ImgItem.gameObject.SetActive(true);

        Frame.sprite = ResourceMgr.GetEtcSprite("frame_white");
		RefreshGradeStar ((byte)skillData.nGrade);
        if (textName != null)
        {
            textName.gameObject.SetActive(bShowName);
            textName.text = skillData.strName;
        }

        coDefFrame = Frame.color;
    }

    /// <summary>
    /// Heroes have no lock state. They only show the question mark, when bBlind is set and the hero
    /// is absent from listLogHero or that list is null.
    /// </summary>
    public void InitHero(DicKinds kind, UnitData _unitData, bool bBlind = true, bool bShowName = false, bool bInteractable = true)
    {
        DicKind = kind;
        unitData = _unitData;

        ResetItem();

        if (bBlind && (GC.current.listLogHero == null || GC.current.listLogHero.Contains(_unitData.sID) == false))
        {
            isShown = false;
            ImgQM.gameObject.SetActive(true);
        }
        else if (unitData.imgIcon != null)
        {
            ImgItem.sprite = unitData.imgIcon;
            ImgItem.gameObject.SetActive(true);
        }

        Frame.sprite = ResourceMgr.GetEtcSprite("frame_red");
        RefreshGradeStar(unitData.byGrade);
        if (textName != null)
        {
            textName.gameObject.SetActive(bShowName);
            textName.text = unitData.strName;
        }
        coDefFrame = Frame.color;

        // A non-interactable button also halves the icon's alpha to 0.5 while keeping its RGB;
        // with no btn the alpha is left as it was.
        if (btn != null)
        {
            btn.interactable = bInteractable;
            if (bInteractable)
                ImgItem.color = new Color(ImgItem.color.r, ImgItem.color.g, ImgItem.color.b, 1.0f);
            else
                ImgItem.color = new Color(ImgItem.color.r, ImgItem.color.g, ImgItem.color.b, 0.5f);
        }
    }

    public void InitRelic(DicKinds kind, RelicData _relicData, bool bBlind = true, bool bShowName = false)
    {
        DicKind = kind;
        relicData = _relicData;

        ResetItem();
        bool isUnlock = BData.listUnlockRelic.Contains(_relicData);

        // The lock appears only when the relic is not unlocked and listLogRelic exists without its
        // key. If listLogRelic is null, a locked relic falls to the question-mark branch instead.
        if (bBlind && !isUnlock && GC.current.listLogRelic != null && GC.current.listLogRelic.Contains(_relicData.eKey) == false)
        {
            isUnock = false;
            ImgLock.gameObject.SetActive(true);
        }
        else if (bBlind && (GC.current.listLogRelic == null || GC.current.listLogRelic.Contains(_relicData.eKey) == false))
        {
            isShown = false;
            ImgQM.gameObject.SetActive(true);
        }
        else if (relicData.sprite != null)
        {
            ImgItem.sprite = relicData.sprite;
            ImgItem.gameObject.SetActive(true);
            // Relic icons are drawn at 85% scale.
            ImgItem.rectTransform.localScale = new Vector2(0.85f, 0.85f);
        }

        Frame.sprite = ResourceMgr.GetEtcSprite("frame_blue");
        RefreshGradeStar(relicData.byGrade);
        if (textName != null)
        {
            textName.gameObject.SetActive(bShowName);
            textName.text = relicData.strName;
        }
        coDefFrame = Frame.color;
    }

    public void InitRoomComponent(DicKinds kind, RoomComponentData _roomcomponent, bool bBlind = true, bool bShowName = false)
    {
        DicKind = kind;
		roomcomponentData = _roomcomponent;

        ResetItem();
        // Same lock-then-question-mark order as InitRelic, keyed by eKey in listLogRoomComponent;
        // room components get no grade stars.
        bool isUnlock = BData.listUnlockRoomComponent.Contains(roomcomponentData);
        if (bBlind && !isUnlock && GC.current.listLogRoomComponent != null && GC.current.listLogRoomComponent.Contains(roomcomponentData.eKey) == false)
        {
            isUnock = false;
            ImgLock.gameObject.SetActive(true);
        }
        else if (bBlind && (GC.current.listLogRoomComponent == null || GC.current.listLogRoomComponent.Contains(roomcomponentData.eKey) == false))
        {
            isShown = false;
            ImgQM.gameObject.SetActive(true);
        }
        else if (roomcomponentData.icon != null)
        {
            ImgItem.sprite = roomcomponentData.icon;
            ImgItem.gameObject.SetActive(true);
        }

        Frame.sprite = ResourceMgr.GetEtcSprite("frame_purple");
        if (textName != null)
        {
            textName.gameObject.SetActive(bShowName);
			textName.text = roomcomponentData.strName;
        }
        coDefFrame = Frame.color;
    }

    public void InitHeroUpgrade(DicKinds kind, HeroUpgradeCardData _heroupgrade, bool bBlind = true, bool bShowName = false)
    {
        DicKind = kind;
		heroupgrade = _heroupgrade;

        ResetItem();
        // With isUnlock fixed at true and bBlind set, the tile is revealed only when its eKey is
        // in listLogHeroUpgradeCard, and shows the question mark otherwise.
        bool isUnlock = true;
        if (bBlind && !isUnlock && GC.current.listLogHeroUpgradeCard != null && GC.current.listLogHeroUpgradeCard.Contains(heroupgrade.eKey) == false)
        {
            isUnock = false;
            ImgLock.gameObject.SetActive(true);
        }
        else if (bBlind && (GC.current.listLogHeroUpgradeCard == null || GC.current.listLogHeroUpgradeCard.Contains(heroupgrade.eKey) == false))
        {
            isShown = false;
            ImgQM.gameObject.SetActive(true);
        }
        else if (heroupgrade.icon != null)
        {
            ImgItem.sprite = heroupgrade.icon;
            ImgItem.gameObject.SetActive(true);
        }

        Frame.sprite = ResourceMgr.GetEtcSprite("frame_red");
        if (textName != null)
        {
            textName.gameObject.SetActive(bShowName);
            textName.text = heroupgrade.strName;
        }
        coDefFrame = Frame.color;
    }

    public void InitEvent(DicKinds kind, EventData _eventData, bool bBlind = true, bool bShowName = false)
    {
        DicKind = kind;
		eventData = _eventData;

        ResetItem();
        bool isUnlock = BData.listUnlockEvent.Contains(_eventData);

        if (bBlind && !isUnlock && GC.current.listLogEvent != null && GC.current.listLogEvent.Contains(_eventData.eKey) == false)
        {
            isUnock = false;
            ImgLock.gameObject.SetActive(true);
        }
        else if (bBlind && (GC.current.listLogEvent == null || GC.current.listLogEvent.Contains(_eventData.eKey) == false))
        {
            isShown = false;
            ImgQM.gameObject.SetActive(true);
        }
        else if (eventData.sprite != null)
        {
            ImgItem.sprite = eventData.sprite;
            ImgItem.gameObject.SetActive(true);
        }

        Frame.sprite = ResourceMgr.GetEtcSprite("frame_white");
        if (textName != null)
        {
            textName.gameObject.SetActive(bShowName);
            // Only the text before the first '~' is shown, so "ab~cd" displays "ab"; a name
            // without '~' is shown whole.
            string[] arrTemp = eventData.strName.Split('~');
			textName.text = arrTemp[0];
        }
        coDefFrame = Frame.color;
    }

	/// <summary>
	/// Lights one star per grade step, counting from zero. A grade g below 5 shows g+1 "star"
	/// images, and 5 or above switches to "star2" and shows g-4. For example, grade 2 gives three
	/// stars and grade 6 gives two star2 stars. Indexes past listGradeStar.Count are skipped, and
	/// stars are only switched off by ResetItem, so this must run after it.
	/// </summary>
	private void RefreshGradeStar(byte byGrade)
	{
        int nTargetGrade = byGrade;
        if (nTargetGrade >= 5)
        {
            nTargetGrade -= 5;
            for (int i = 0; i <= nTargetGrade; i++)
            {
                if(i < listGradeStar.Count)
                {
                    listGradeStar[i].sprite = ResourceMgr.GetEtcSprite("star2");
                    listGradeStar[i].gameObject.SetActive(true);
                }
            }
        }
        else
        {
            for(int i = 0; i <= nTargetGrade; i++)
            {
                if(i < listGradeStar.Count)
                {
                    listGradeStar[i].sprite = ResourceMgr.GetEtcSprite("star");
                    listGradeStar[i].gameObject.SetActive(true);
                }
            }
        }
	}
	
    public void InitRoom(DicKinds kind, RoomData _roomData, bool bBlind = true, bool bShowName = false)
    {
        DicKind = kind;
        roomData = _roomData;

        ResetItem();
        // Rooms with recipes are checked against the modified-room unlock list, others against the
        // plain list, so listRecipe must be non-null.
        bool isUnlock = _roomData.listRecipe.Count > 0 ? BData.listUnlockModiRoom.Contains(_roomData) : BData.listUnlockRoom.Contains(_roomData);

        // Event rooms and shrine rooms are never shown as locked and go straight to the log check.
        if (bBlind && !isUnlock && !_roomData.bEvent && _roomData.eRoomType != RoomType.eShrine)
        {
            isUnock = false;
            ImgLock.gameObject.SetActive(true);
        }
        else if (bBlind && (GC.current.listLogRoom == null || GC.current.listLogRoom.Contains(roomData.eRoomKey) == false))
        {
            isShown = false;
            ImgQM.gameObject.SetActive(true);
        }
        else if (roomData.imgRoom != null)
        {
            ImgItem.sprite = roomData.imgRoom;
            ImgBg.color = new Color(1f, 0.92f, 0.77f);
            ImgItem.gameObject.SetActive(true);
        }

        Frame.sprite = ResourceMgr.GetEtcSprite("frame_purple");
		RefreshGradeStar (roomData.byGrade);
        if (textName != null)
        {
            textName.gameObject.SetActive(bShowName);
            textName.text = roomData.strName;
        }
        coDefFrame = Frame.color;
    }

    public void InitEquipment(DicKinds kind, EquipmentData _equipmentData, bool bBlind = true, bool bShowName = false)
    {
        DicKind = kind;
        equipmentData = _equipmentData;

        ResetItem();
        // Equipment of grade 3 or above is checked against the rare unlock list, and lower grades
        // against the plain equipment list.
        bool isUnlock = _equipmentData.byGrade >= 3 ? BData.listUnlockRareEquip.Contains(_equipmentData) : BData.listUnlockEquipment.Contains(_equipmentData);

        if (bBlind && !isUnlock && GC.current.listLogEquipment != null && GC.current.listLogEquipment.Contains(_equipmentData.sID) == false)
        {
            isUnock = false;
            ImgLock.gameObject.SetActive(true);
        }
        else if (bBlind && (GC.current.listLogEquipment == null || GC.current.listLogEquipment.Contains(_equipmentData.sID) == false))
        {
            isShown = false;
            ImgQM.gameObject.SetActive(true);
        }
        else if (equipmentData.sprite != null)
        {
            ImgItem.sprite = equipmentData.sprite;
            ImgItem.gameObject.SetActive(true);
        }

        // Grades 0 and 1 can be revealed outright. When GC.GetRebirthStoreFactor for the matching
        // ValueKey returns 1.0 or more, the lock and question mark set above are cleared and the
        // icon shown, even with bBlind. A value of 0.99 leaves the earlier result in place.
        if (equipmentData.byGrade == 0)
        {
            if (GC.GetRebirthStoreFactor(ValueKey.eReduceEquipGrade0Rate) >= 1.0f)
            {
                isShown = true;
                ImgQM.gameObject.SetActive(false);
                isUnock = true;
                ImgLock.gameObject.SetActive(false);
                if (equipmentData.sprite != null)
                {
                    ImgItem.sprite = equipmentData.sprite;
                    ImgItem.gameObject.SetActive(true);
                }
            }
        }
        else if (equipmentData.byGrade == 1)
        {
            if (GC.GetRebirthStoreFactor(ValueKey.eReduceEquipGrade1Rate) >= 1.0f)
            {
                isShown = true;
                ImgQM.gameObject.SetActive(false);
                isUnock = true;
                ImgLock.gameObject.SetActive(false);
                if (equipmentData.sprite != null)
                {
                    ImgItem.sprite = equipmentData.sprite;
                    ImgItem.gameObject.SetActive(true);
                }
            }
        }
        Frame.sprite = ResourceMgr.GetEtcSprite("frame_green");
		RefreshGradeStar (equipmentData.byGrade);
        if (textName != null)
        {
            textName.gameObject.SetActive(bShowName);
            textName.text = equipmentData.strName;
        }
        coDefFrame = Frame.color;
    }

    /// <summary>
    /// Locked or hidden tiles ignore clicks without playing a sound. Monsters and heroes share the
    /// unit detail view, and kinds with no case here, such as eSkill and eEvent, only play the
    /// click sound.
    /// </summary>
    public void OnClick()
    {
        if (!isUnock || !isShown) return;

        switch (DicKind)
        {
            case DicKinds.eMonster:
            case DicKinds.eHero:
                PopupDic.obj.ShowUnitDetail(unitData);
                break;
            case DicKinds.eRelic:
                PopupDic.obj.ShowRelicDetail(relicData);
                break;
            case DicKinds.eRoom:
                PopupDic.obj.ShowRoomDetail(roomData);
                break;
            case DicKinds.eEquipment:
                PopupDic.obj.ShowEquipmentDetail(equipmentData);
                break;
			case DicKinds.eRoomComponent:
                PopupDic.obj.ShowRoomComponent(roomcomponentData);
                break;
			case DicKinds.eHeroUpgrade:
                PopupDic.obj.ShowHeroUpgrade(heroupgrade);
                break;
        }

        UIMgr.PlaySoundOneShot("click", 0.15f);
    }

    /// <summary>
    /// Replaces both the frame sprite and its color; IsNoFilter later restores only the color, not
    /// the sprite.
    /// </summary>
    public void IsBan()
    {
        this.Frame.sprite = ResourceMgr.GetEtcSprite("ban_frame");
        this.Frame.color = Color.red;
    }

    public void IsFilter()
    {
        // Green highlight. coDefFrame is left untouched, so IsNoFilter can undo it.
        this.Frame.color = new Color(0f, 1f, 0.17f);
    }

    public void IsNoFilter()
    {
        this.Frame.color = this.coDefFrame;
    }
}
