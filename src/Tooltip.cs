/*
 * Places one tooltip panel beside an anchor rect, on the side facing the screen centre, and fills
 * it with entries from a reusable pool. InitSimpleTootip shows a single title and description.
 * InitTooltip scans the description for tag strings naming relics, buffs, powers, skills and
 * rooms, plus a slash-separated equipment record, and adds one entry per match. The listView key
 * lists record what one call has already shown, and both init methods clear them first. All
 * entries are hidden before filling, so GetTooltipItem hands them out again from the start, and
 * Update hides the whole panel on a click or Escape.
 */
using CC;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//------------------------------------------------------------------------------------------------------
//  TooTip 보여주는 스크립트
//------------------------------------------------------------------------------------------------------
public class Tooltip : MonoBehaviour
{
    #region public
    /// <summary>
    /// Entry pool; GetTooltipItem clones element 0 when every entry is in use, so the list must
    /// start with at least one item, and it grows with each clone.
    /// </summary>
    public List<TooltipItem> listItem;
    public RectTransform rtTooltip;
    public VerticalLayoutGroup vlLayout;
    #endregion

    #region private
    /// <summary>
    /// Keys already shown during the current InitTooltip call, so a buff or power named both in a
    /// relic or skill description and in the main text gets only one entry.
    /// </summary>
    private List<BuffKey> listViewBuff = new List<BuffKey>();
    private List<PowerKey> listViewPower = new List<PowerKey>();
    private List<SkillKey> listViewSkill = new List<SkillKey>();
    private List<RoomKey> listViewRoom = new List<RoomKey>();
    private List<int> listMWRebirthChar = new List<int>();
    private List<long> listPlayerEquipment = new List<long>();
    private List<RelicKey> listViewRelic = new List<RelicKey>();
    #endregion
    public void InitSimpleTootip(string strTitle, string strDesc, RectTransform trParent, RectTransform rtTopTrans, bool bRev = false, RectTransform rtPopup = null)
    {
        listViewBuff.Clear();
        listViewPower.Clear();
        listViewSkill.Clear();
        listPlayerEquipment.Clear();
        listViewRelic.Clear();
        listViewRoom.Clear();

        bool bRight = false;
        if (rtPopup == null)
        {
            // Anchor on the right half of the screen means the tooltip opens to its left; with a
            // 1920-pixel screen, an anchor at x=1200 is past 960, so bRight is true.
            bRight = RectTransformUtility.WorldToScreenPoint(Camera.main, trParent.position).x > Screen.width * 0.5f;
        }
        else
        {
            // Inside a popup, compares the anchor's anchored x with half the popup width instead
            // of using screen coordinates.
            bRight = trParent.anchoredPosition.x > rtPopup.sizeDelta.x * 0.5f;
        }
        // Parented to the anchor first so the anchors and pivot set below are measured against the
        // anchor's own edges.
        rtTooltip.SetParent(trParent);
        rtTooltip.localScale = new Vector2(1, 1);
        rtTooltip.localRotation = Quaternion.Euler(Vector2.zero);

        if (bRev)
            bRight = !bRight;

        if (bRight)
        {
            // Right pivot plus anchors stretched down the anchor's left edge, shifted 10 units
            // left, puts the panel just left of the anchor at full anchor height.
            rtTooltip.pivot = new Vector2(1f, 0.5f);
            rtTooltip.anchorMin = new Vector2(0f, 0f);
            rtTooltip.anchorMax = new Vector2(0f, 1f);
            rtTooltip.anchoredPosition = new Vector2(-10, 0);
            vlLayout.childAlignment = TextAnchor.MiddleRight;
        }
        else
        {
            // Mirror case: left pivot on the anchor's right edge, 10 units to the right.
            rtTooltip.pivot = new Vector2(0f, 0.5f);
            rtTooltip.anchorMin = new Vector2(1f, 0f);
            rtTooltip.anchorMax = new Vector2(1f, 1f);
            rtTooltip.anchoredPosition = new Vector2(10, 0);
            vlLayout.childAlignment = TextAnchor.MiddleLeft;
        }
        // Moves the panel under rtTopTrans while keeping the world position computed above, then
        // resets scale and local z, which the reparent can change.
        rtTooltip.SetParent(rtTopTrans, true);
        rtTooltip.localScale = Vector3.one;
        rtTooltip.localPosition = new Vector3(rtTooltip.localPosition.x, rtTooltip.localPosition.y, 0);

        // Hiding every entry is what frees them for reuse, since GetTooltipItem picks inactive
        // ones.
        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }
        GetTooltipItem().InitTooltipItem(strTitle, strDesc);
    }
    public void InitTooltip(string strDesc, RectTransform trParent, RectTransform rtTopTrans, bool bRev = false, RectTransform rtPopup = null)
    {
        listViewBuff.Clear();
        listViewPower.Clear();
        listViewSkill.Clear();
        listPlayerEquipment.Clear();
        listViewRelic.Clear();
        listViewRoom.Clear();

        bool bRight = false;
        // Screen position is only used when no popup is given; the popup branch compares the
        // anchor's world x with half the screen width.
        Vector2 pos = RectTransformUtility.WorldToScreenPoint(Camera.main, trParent.position);
        if (rtPopup == null)
        {
            bRight = pos.x > Screen.width * 0.5f;
        }
        else
        {
            bRight = trParent.position.x > Screen.width * 0.5f;
        }
        rtTooltip.SetParent(trParent);
        rtTooltip.localScale = new Vector2(1, 1);
        rtTooltip.localRotation = Quaternion.Euler(Vector2.zero);

        if (bRev)
            bRight = !bRight;

        if (bRight)
        {
            rtTooltip.pivot = new Vector2(1f, 0.5f);
            rtTooltip.anchorMin = new Vector2(0f, 0f);
            rtTooltip.anchorMax = new Vector2(0f, 1f);
            rtTooltip.anchoredPosition = new Vector2(-10, 0);
            vlLayout.childAlignment = TextAnchor.MiddleRight;
        }
        else
        {
            rtTooltip.pivot = new Vector2(0f, 0.5f);
            rtTooltip.anchorMin = new Vector2(1f, 0f);
            rtTooltip.anchorMax = new Vector2(1f, 1f);
            rtTooltip.anchoredPosition = new Vector2(10, 0);
            vlLayout.childAlignment = TextAnchor.MiddleLeft;
        }
        rtTooltip.SetParent(rtTopTrans, true);
        rtTooltip.localScale = Vector3.one;
        rtTooltip.localPosition = new Vector3(rtTooltip.localPosition.x, rtTooltip.localPosition.y, 0);

        for (int i = 0; i < listItem.Count; i++)
        {
            listItem[i].gameObject.SetActive(false);
        }

        List<CC.PlayerMonsterData> listPlayerMonsterData = new List<PlayerMonsterData>(GC.current.dictMonster.Values);
        List<CC.BuffData> listBuff = new List<CC.BuffData>(BData.dictBuff.Values);
        List<CC.PowerData> listPower = new List<CC.PowerData>(BData.dictPower.Values);
        List<CC.SkillData> listSkill = new List<CC.SkillData>(BData.dictSkill.Values);
        List<CC.RelicData> listRelic = new List<CC.RelicData>(BData.dictRelic.Values);
        List<CC.RoomData> listRoom = new List<CC.RoomData>(BData.dictRoomKind.Values);
        // A "[TopBarRelic<key>]" tag adds a header entry for that relic, then replaces strDesc
        // with just "[RelicKey<key>]", so the later loops expand only that relic; only the first
        // match is used.
        for (int i = 0; i < listRelic.Count; i++)
        {
            if (strDesc.Contains("[TopBarRelic" + listRelic[i].eKey + "]"))
            {
                GetTooltipItem().InitTooltipItem(BData.GetStrings("UI0010") + " : " + listRelic[i].strName, GC.GetRelicDesc(listRelic[i].eKey));
                strDesc = "[RelicKey" + listRelic[i].eKey + "]";
                break;
            }
        }
        for (int i = 0; i < listRelic.Count; i++)
        {
            // For each tagged relic, adds entries for the buffs and powers whose replace tokens
            // appear in the relic's own description, not in strDesc.
            if (strDesc.Contains("[RelicKey" + listRelic[i].eKey.ToString() + "]"))               // Relic
            {
                if (!listViewRelic.Contains(listRelic[i].eKey))
                {
                    string strRelicDesc = listRelic[i].strDesc;
                    for (int j = 0; j < listBuff.Count; j++)                                        // Buff
                    {
                        if (strRelicDesc.Contains(listBuff[j].strReplace) && !listViewBuff.Contains(listBuff[j].eID))
                        {
                            GetTooltipItem().InitTooltipItem(listBuff[j].strName, GC.GetBuffDesc(listBuff[j].eID));
                            listViewBuff.Add(listBuff[j].eID);
                        }
                    }
                    for (int j = 0; j < listPower.Count; j++)
                    {
                        if (strRelicDesc.Contains(listPower[j].strReplace) && !listViewPower.Contains(listPower[j].eID))
                        {
                            // Power descriptions take an attack value: the unit's fFixAtk when
                            // pageDefence.obj exists, otherwise GC.statMW.fCalcAtk.
                            GetTooltipItem().InitTooltipItem(listPower[j].strName, GC.GetPowerDesc(listPower[j].eID, pageDefence.obj != null ? pageDefence.obj.MWUnit.fFixAtk : GC.statMW.fCalcAtk));
                            listViewPower.Add(listPower[j].eID);
                        }
                    }
                    listViewRelic.Add(listRelic[i].eKey);
                }
            }
        }
        // Expects "PlayerEquipment/<numeric key>/<description>"; short.Parse throws if the second
        // segment is not a number, and only the text up to the next slash is shown.
        if (strDesc.Contains("PlayerEquipment/"))                // 내 장비 정보 보기
        {
            string[] strSplit = strDesc.Split('/');

            EquipmentKey eEquipment = (EquipmentKey)short.Parse(strSplit[1]);
            EquipmentData equipment = BData.GetEquipment(eEquipment);
            string strUnitEquipmentDesc = strSplit[2];
            string strName = string.Empty;
            // Name comes from the sID range. Below 1000 it is the equipment's own name. From 1000
            // to 1999 it fills [V1] with unit sID-1000, so 1005 becomes unit 5. From 2000 to 2999
            // it uses unit sID-2000+20000, so 2005 becomes 20005. At 3000 or more the name stays
            // empty.
            if (equipment.sID < 1000)
            {
                strName = equipment.strName;
            }
            else if (1000 <= equipment.sID && equipment.sID < 2000)
            {
                strName = BData.GetStrings("ui_monster_equip").Replace("[V1]", BData.GetUnit((UnitKey)(equipment.sID - 1000)).strName);
            }
            else if (2000 <= equipment.sID && equipment.sID < 3000)
            {
                strName = BData.GetStrings("ui_monster_equip").Replace("[V1]", BData.GetUnit((UnitKey)(equipment.sID - 2000 + 20000)).strName);
            }

            GetTooltipItem().InitTooltipItem(strName, strUnitEquipmentDesc);
        }
        // Buffs and powers named directly in strDesc; the shared key lists skip any already added
        // through a relic.
        for (int i = 0; i < listBuff.Count; i++)
        {
            if (strDesc.Contains(listBuff[i].strReplace) && !listViewBuff.Contains(listBuff[i].eID))
            {
                GetTooltipItem().InitTooltipItem(listBuff[i].strName, GC.GetBuffDesc(listBuff[i].eID));
                listViewBuff.Add(listBuff[i].eID);
            }
        }
        for (int i = 0; i < listPower.Count; i++)
        {
            if (strDesc.Contains(listPower[i].strReplace) && !listViewPower.Contains(listPower[i].eID))
            {
                GetTooltipItem().InitTooltipItem(listPower[i].strName, GC.GetPowerDesc(listPower[i].eID, pageDefence.obj != null && pageDefence.obj.MWUnit != null ? pageDefence.obj.MWUnit.fFixAtk : GC.statMW.fCalcAtk));
                listViewPower.Add(listPower[i].eID);
            }
        }
        for (int i = 0; i < listSkill.Count; i++)
        {
            // The skill tag needs a trailing comma, so "SkillKey<id>" alone matches nothing; each
            // matched skill also pulls in the buffs its description mentions.
            if (strDesc.Contains("SkillKey" + listSkill[i].eID.ToString() + ",") && !listViewSkill.Contains(listSkill[i].eID))      // Skill
            {
                GetTooltipItem().InitTooltipItem(BData.GetStrings("UI0001") + " : " + listSkill[i].strName, GC.GetSkillDesc(listSkill[i].eID, 1));
                listViewSkill.Add(listSkill[i].eID);
                for (int j = 0; j < listBuff.Count; j++)
                {
                    if (listSkill[i].strDesc.Contains(listBuff[j].strReplace) && !listViewBuff.Contains(listBuff[j].eID))
                    {
                        GetTooltipItem().InitTooltipItem(listBuff[j].strName, GC.GetBuffDesc(listBuff[j].eID));
                        listViewBuff.Add(listBuff[j].eID);
                    }
                }
            }
        }
        for (int i = 0; i < listRoom.Count; i++)
        {
            // Room tags have the form "[Room<key>]" and are described with GetRoomDesc(key, 0).
            if (strDesc.Contains("[Room" + listRoom[i].eRoomKey + "]") && !listViewRoom.Contains(listRoom[i].eRoomKey))
            {
                GetTooltipItem().InitTooltipItem(listRoom[i].strName, GC.GetRoomDesc(listRoom[i].eRoomKey, 0));
                listViewRoom.Add(listRoom[i].eRoomKey);
            }
        }
    }
    /// <summary>
    /// Returns the first inactive entry, otherwise clones entry 0 under the same parent and adds
    /// the clone to the pool. An entry only counts as used once InitTooltipItem activates it, so
    /// each returned item must be initialised before the next call, or the same one comes back.
    /// </summary>
    private TooltipItem GetTooltipItem()
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            if (!listItem[i].gameObject.activeSelf)
            {
                return listItem[i];
            }
        }
        GameObject obj = Instantiate(listItem[0].gameObject);
        RectTransform trItem = obj.transform as RectTransform;
        trItem.SetParent(listItem[0].transform.parent);
        // Resets scale, position and rotation so the clone lays out like the other pooled entries.
        trItem.localScale = Vector2.one;
        trItem.localPosition = Vector2.zero;
        trItem.localRotation = Quaternion.Euler(Vector2.zero);

        TooltipItem tItem = obj.GetComponent<TooltipItem>();
        listItem.Add(tItem);
        return tItem;
    }
    void Update()
    {
        // Any left click or Escape hides the panel; Update only runs while the panel is active.
        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Escape))
            gameObject.SetActive(false);
    }
}
