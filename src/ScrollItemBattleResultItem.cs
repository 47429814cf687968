/*
 * Fills one battle-result row for a monster or a room, comparing experience before and after the
 * reward. Each Init method snapshots level and experience, adds the reward through GC (which
 * changes the passed data), applies automatic level-ups, then snapshots again. The two snapshots
 * become fill ratios for two stretched bar rects, plus the displayed level, name and thumbnail.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class ScrollItemBattleResultItem : MonoBehaviour
{
    public CanvasGroup cg;

    public Image imgThumb;
    public Image imgCrown;
    public Image imgFrame;
    public Image imgBG;

    public RectTransform rtCalcExp;
    public RectTransform rtDefExp;

    public Text textCalcLv;

    int nDefLevel;
    long nDefExp;

    int nCalcLevel;
    long nCalcExp;

    double dCalcPer;
    double dDefPer;

    string strName;


    float fParentSizeX;

    [HideInInspector]
    public bool bAniEnd = false;

    public void InitUnit(PlayerMonsterData data, long nExp)
    {
        imgFrame.sprite = ResourceMgr.GetEtcSprite("frame_gold");
        imgBG.gameObject.SetActive(false);
                

        // Taken before GC adds the experience, because the following calls change data itself.
        nDefLevel = (int)data.nLevel;
        nDefExp = data.nNewExp;
        GC.AddExpPlayerMonster(data, nExp);
        GC.AutoLevelUpMonster(data, true);

        nCalcLevel = (int)data.nLevel;
        nCalcExp = data.nNewExp;

        // If the unit gained any level, the old bar starts empty; otherwise it is old experience
        // over the old level's requirement, e.g. 50 of 100 gives 0.5.
        dDefPer = (float)(nCalcLevel - nDefLevel > 0 ? 0 : (double)nDefExp / (double)GC.CalcNeedExpMonster(nDefLevel, data.byGrade));
    
        dCalcPer = (double)nCalcExp / (double)GC.CalcNeedExpMonster(nCalcLevel, data.byGrade);

        // The shown level is one above the stored level.
        textCalcLv.text = (nCalcLevel + 1).ToString("N0");
        rtCalcExp.anchorMax = new Vector2((float)dCalcPer, 1);
        rtDefExp.anchorMax = new Vector2((float)dDefPer, 1);

        // Zero offsets make each bar span exactly its anchor range, so anchorMax.x alone sets the
        // fill width.
        rtCalcExp.offsetMax = Vector2.zero;
        rtCalcExp.offsetMin = Vector2.zero;

        rtDefExp.offsetMax = Vector2.zero;
        rtDefExp.offsetMin = Vector2.zero;

        strName = BData.GetUnit(data.sID).strName;

        // The skin icon of GC.current.dataMW is used only when data is that same object and its
        // skin key is set and matches its unit; otherwise a per-unit skin icon, or the base unit
        // icon when there is none.
        if (data != GC.current.dataMW || GC.current.dataMW.eSkinKey == CC.UnitSkinKey.eNone || !GC.IsSkinMatch(GC.current.dataMW.eSkinKey, GC.current.dataMW.sID))
        {
            CC.UnitData skinData = GC.GetUnitSkin(data.sID);
            imgThumb.sprite = skinData != null ? skinData.imgIcon : BData.GetUnit(data.sID).imgIcon;
        }
        else
        {
            imgThumb.sprite = BData.GetUnitSkinData(GC.current.dataMW.eSkinKey).imgIcon;
        }


        imgThumb.rectTransform.offsetMax = new Vector2(-10, -10);
        imgThumb.rectTransform.offsetMin = new Vector2(10, 10);
        // The crown is shown only for the entry whose uID is 0.
        imgCrown.gameObject.SetActive(data.uID == 0);
        cg.alpha = 1;
    }

    /// <summary>
    /// Unlike InitUnit, this activates the row itself and computes the old ratio against the old
    /// level's requirement even after a level-up.
    /// </summary>
    public void InitRoom(PlayerAreaData data, long nExp)
    {
        gameObject.SetActive(true);

        imgFrame.sprite = ResourceMgr.GetEtcSprite("frame_purple");
        imgBG.gameObject.SetActive(true);
        imgBG.color = new Color(1f, 0.92f, 0.77f);

        nDefLevel = (int)data.nLevel;
        nDefExp = data.nNewExp;
        GC.AddExpPlayerRoom(data, nExp);
        GC.AutoLevelUpRoom(data);
        
        nCalcExp = data.nNewExp;
        nCalcLevel = (int)data.nLevel;

        dDefPer = (float)nDefExp / (float)GC.CalcNeedExpRoom(data.eRoomID, nDefLevel);
        
        dCalcPer = (float)nCalcExp / (float)GC.CalcNeedExpRoom(data.eRoomID, nCalcLevel);

        textCalcLv.text = (nCalcLevel + 1).ToString("N0");
        rtCalcExp.anchorMax = new Vector2((float)dCalcPer, 1);
        rtDefExp.anchorMax = new Vector2((float)dDefPer, 1);

        rtCalcExp.offsetMax = Vector2.zero;
        rtCalcExp.offsetMin = Vector2.zero;

        rtDefExp.offsetMax = Vector2.zero;
        rtDefExp.offsetMin = Vector2.zero;

        strName = BData.GetRoom(data.eRoomID).strName;
        imgThumb.sprite = BData.GetRoom(data.eRoomID).imgRoom;

        imgThumb.rectTransform.offsetMax = new Vector2(-20, -20);
        imgThumb.rectTransform.offsetMin = new Vector2(20, 20);
        cg.alpha = 1;
        imgCrown.gameObject.SetActive(false);
    }
}
