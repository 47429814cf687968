using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 필터 이벤트
/// </summary>
public class FilterMgr : FontMgr
{
    public Text textLabel;
    public Text textState;
    public Image imgBG;

    /// <summary>
    /// 스킬 필터를 쓰는 조건
    /// </summary>
    public List<CC.SkillKey> listSelectSkill = new List<CC.SkillKey>();

    /// <summary>
    /// Set by Init and invoked from RefreshState. It is null until Init runs.
    /// </summary>
    System.Action refresh;

    void Awake()
    {
        listText.Add (textLabel);
        listText.Add (textState);

        FontConvert ();
    }


    // Start is called before the first frame update
    void Start()
    {
		textLabel.text = BData.GetStrings ("UI0001");

        RefreshState(false);
    }


    /// <summary>
    /// 필터 초기화하기
    /// </summary>
    public void Init(System.Action refresh, bool bInitAndRefresh = true, bool bResetFilter = true)
    {
        // Passing false keeps the previous skill selection across Init.
        if(bResetFilter) Reset();

        this.refresh = refresh;

        // 초기화하고 리프레시
        RefreshState(bInitAndRefresh);

        // 활성화하기
        gameObject.SetActive(true);
    }

    public void Reset()
    {
        // 필터 중에 선택한 스킬 지우기
        listSelectSkill.Clear();
    }

    // 필터 조건 바꾸기
    public void ChangeState()
    {
        // 팝업으로 필터 옵션 띄우기
        PopupFilter popFilter = UIMgr.AddPage("PopupFilter", true) as PopupFilter;
        // The popup gets this manager so it can edit listSelectSkill and then refresh.
        popFilter.Init(this);
    }

    // 필터 조건에 다른 UI 갱신
    public void RefreshState(bool bRefresh = true)
    {
        // Green means ON, which is when at least one skill is selected; grey means OFF.
        if(bSkillFilter)
        {
            imgBG.color = new Color(0, 0.6f, 0.26f);
            textState.text = "ON";
        }
        else
        {
            imgBG.color = new Color(0.41f, 0.41f, 0.41f);
            textState.text = "OFF";
        }

        // Start passes false, so nothing reloads before Init supplies a callback.
        if (refresh != null && bRefresh)
        {
            refresh();
        }
    }


    /// <summary>
    /// 소환수 리스트 필터 작업
    /// </summary>
    public List<CC.PlayerMonsterData> Filter(List<CC.PlayerMonsterData> listItem)
    {
        var listResult = new List<CC.PlayerMonsterData>();

        // 아무것도 필터 없으면 그냥 리턴
        if (!bSkillFilter)
        {
            // Returns a new list rather than the input, so callers may change it freely. Null
            // entries pass through here.
            listResult.AddRange(listItem);
            return listResult;
        }

        // 필터 작업
        for (int i = 0; i < listItem.Count; ++i)
        {
            // Null entries are dropped only while a filter is active.
            if (listItem[i] == null)
                continue;

            // 싹 다 필터 검사해서 하나라도 만족하면 추가
            if (Check(listItem[i]))
            {
                listResult.Add(listItem[i]);
            }
        }

        return listResult;
    }

    /// <summary>
    /// 그림도감 리스트 필터 작업
    /// </summary>
    public List<long> Filter(List<long> listItem)
    {
        var listResult = new List<long>();

        // 아무것도 필터 없으면 그냥 리턴
        if (!bSkillFilter)
        {
            listResult.AddRange(listItem);
            return listResult;
        }

        // 필터 작업
        for (int i = 0; i < listItem.Count; ++i)
        {
            // 마왕 필터 검사
            CC.PlayerMonsterData data = listItem[i] == -100L ? GC.current.dataMW : GC.GetPlayerMonster(listItem[i]);
            // The id -100 resolves to GC.current.dataMW instead of GC.GetPlayerMonster. Ids
            // without data are dropped.
            if (data == null)
                continue;

            // 싹 다 필터 검사해서 하나라도 만족하면 추가
            if (Check(data))
            {
                // The id is kept, not the resolved data.
                listResult.Add(listItem[i]);
            }
        }

        return listResult;
    }

    /// <summary>
    /// 몬스터 데이터와 필터 조건 비교해서 true, false 반환
    /// </summary>
    /// <param name="data"></param>
    public bool Check(CC.PlayerMonsterData data)
    {
        // OR match: one shared skill is enough. A monster with no skills never matches.
        for(int i=0; i <data.listSkill.Count;++i)
        {
            // 선택한 스킬이 하나라도 있다면 return
            if (listSelectSkill.Contains(data.listSkill[i]))
                return true;
        }

        // 만족 하는게 하나도 없으면 false
        return false;
    }

    /// <summary>
    /// 스킬 필터가 있는지 여부
    /// </summary>
    public bool bSkillFilter
    {
        get
        {
            return listSelectSkill.Count > 0;
        }
    }
}
