/*
 * Fills one section of the battle result screen, for units or rooms. For each entry it shows an
 * experience amount raised by a book bonus the player has read. The icons come from a pool in
 * listIcons: ResetItem hides them all, and GetBattleResultItem reuses hidden ones or clones the
 * first one. After filling, the section's height is set from how many rows of icons it needs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CC;

public class ScrollItemBattleResult : MonoBehaviour
{
    public Text txtTitle;
    public RectTransform rtTitle;

    public RectTransform rtIcons;
    public RectTransform rtItem;

    public List<ScrollItemBattleResultItem> listIcons;

    /// <summary>
    /// Title text is set only for eUnit and eRoom; for any other type it keeps its previous value.
    /// </summary>
    private void ResetItem(ItemType eType)
    {
        for (int i = 0; i < listIcons.Count; i++)
        {
            listIcons[i].gameObject.SetActive(false);
        }

        switch (eType)
        {
            case ItemType.eUnit:
                txtTitle.text = BData.GetStrings("UI0012");
                break;

            case ItemType.eRoom:
                txtTitle.text = BData.GetStrings("UI0065");
                break;
        }
    }

    public void InitItem(ItemType eType, List<PlayerMonsterData> listExpUnit, int nIndi)
    {
        ResetItem(eType);

        // Experience is nIndi × (1 + bonus), truncated by the cast to long. For example, nIndi 100
        // with a 0.2 bonus gives 120. The MW unit (GC.current.dataMW) uses the eRealization bonus
        // instead of eArtOfWar.
        long nExp = (long)(nIndi * (1f + (GC.isBookRead(BookKey.eArtOfWar) ? GC.GetBookReadValue(BookKey.eArtOfWar) : 0f)));
        long nMWExp = (long)(nIndi * (1f + (GC.isBookRead(BookKey.eRealization) ? GC.GetBookReadValue(BookKey.eRealization) : 0f) ));

        for (int i = 0; i < listExpUnit.Count; i++)
        {
            long exp = listExpUnit[i] == GC.current.dataMW ? nMWExp : nExp;
            GetBattleResultItem().InitUnit(listExpUnit[i], exp);
        }

        // Rows of 8 icons, each 100 high, plus the title height and 2. For example, 9 units need 2
        // rows, giving a height of 200 + title + 2.
        float fH = 100 * Mathf.CeilToInt((float)listExpUnit.Count / 8f) + rtTitle.sizeDelta.y + 2;
        rtItem.sizeDelta = new Vector2(rtItem.sizeDelta.x, fH);

        return;
    }

    public void InitItem(ItemType eType, List<long> listExpRoom, int nIndi)
    {
        ResetItem(eType);

        long nExp = (long)(nIndi * (1f + (GC.isBookRead(BookKey.eArchitecture) ? GC.GetBookReadValue(BookKey.eArchitecture) : 0f)));

        for (int i = 0; i < listExpRoom.Count; i++)
        {
            // Rooms of type eDarkRoad get no icon, but the height below still counts them in
            // listExpRoom.Count.
            if (GC.GetPlayerAreaData(listExpRoom[i]).eRoomID.Equals(RoomKey.eDarkRoad))
                continue;
            GetBattleResultItem().InitRoom(GC.GetPlayerAreaData(listExpRoom[i]), nExp);
        }

        float fH = 100 * Mathf.CeilToInt((float)listExpRoom.Count / 6f) + rtTitle.sizeDelta.y + 2;
        rtItem.sizeDelta = new Vector2(rtItem.sizeDelta.x, fH);

        return;
    }

    /// <summary>
    /// Reuses the first hidden icon. If every icon is active, it clones listIcons[0] under the same
    /// parent and adds the clone to the pool, so the list must not be empty.
    /// </summary>
    ScrollItemBattleResultItem GetBattleResultItem()
    {
        for (int i = 0; i < listIcons.Count; i++)
        {
            if (listIcons[i].gameObject.activeSelf == false)
            {
                listIcons[i].gameObject.SetActive(true);
                return listIcons[i];
            }
        }

        GameObject goNew = Instantiate(listIcons[0].gameObject);
        RectTransform rtNew = goNew.transform as RectTransform;
        // Passing false keeps the clone's local layout rather than its world position when it is
        // attached to the parent.
        rtNew.SetParent(listIcons[0].transform.parent, false);
        rtNew.localScale = new Vector2(1f, 1f);

        ScrollItemBattleResultItem SBRItemNew = goNew.GetComponent<ScrollItemBattleResultItem>();

        listIcons.Add(SBRItemNew);
        goNew.SetActive(true);

        return SBRItemNew;
    }
}
