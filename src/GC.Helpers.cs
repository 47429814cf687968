/*
 * Static helpers on the partial GC class cover four jobs: deciding whether a cloud save may
 * replace device progress, building display text for difficulty, rooms and quests, the scaling
 * formulas for relics, custom difficulty and game-over points, and random event picks plus
 * progress and recipe checks. Most of them read shared static state on GC, such as current,
 * option, the rebirth fields and the ownership dictionaries, along with table data from BData.
 * That state must be loaded before any of these helpers are called.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using System;
using System.Reflection;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class GC : MonoBehaviour
{
	/// <summary>
	/// Compares SaveManager.cloudData with the running game (nUserRebirthLv, nUserRebirthExp,
	/// current). At the first rule that fails it shows a message and returns false. The rules run
	/// in a fixed order: account, app version, rebirth level, rebirth exp, then game-over count.
	/// The l_nDevice locals read from cloudData, and a key missing from the cloud save counts as 0.
	/// </summary>
	public static bool CheckCloudLoadTerms()
    {
		bool l_bAppVersion		= CheckAppVersion();
		bool l_bDeviceUserReb	= SaveManager.cloudData.dictIntValues.ContainsKey(CC.ValueKey.eUserRebirthLv);
		bool l_bDeviceUserExp	= SaveManager.cloudData.dictLongValues.ContainsKey(CC.ValueKey.eUserRebirthExp);
		int l_nDeviceUserReb = l_bDeviceUserReb ? (int)SaveManager.cloudData.dictIntValues[CC.ValueKey.eUserRebirthLv] : 0;
		long l_nDeviceUserExp = l_bDeviceUserExp ? (long)SaveManager.cloudData.dictLongValues[CC.ValueKey.eUserRebirthExp] : 0;

		// 화이트리스트 체크
		bool l_bWhiteList = CheckWhiteList(GPGSMgr.strUserID, (string)current.strAccountID);

		// GPGS ID 체크
		if(l_bWhiteList == false)
		{
			// The account mismatch rejects the load only when CheckUserID returns true for the
			// cloud's stored ID. A whitelisted user skips this block entirely.
			if( GPGSMgr.CheckUserID((string)SaveManager.cloudData.strAccountID) == true )
			{
				// 로드하려는 환생&경험치가 똑같아도 ID체크가 일치하지 않으면 로드 불가
				if(string.Equals( (string)SaveManager.cloudData.strAccountID, GPGSMgr.strUserID) == false)
				{
					UIMgr.SetMsg(BData.GetStrings("ui_error_wrong_account"), true);
					return false;
				}
			}
		}
				
		// 심각한 문제로 앱이 업데이트된 경우
		if ( l_bAppVersion == false )
        {
			UIMgr.SetMsg(BData.GetStrings("ui_error_not_current_version") + "\n(ErrorCode : 100)", true);
			return false;
        }		
		
		// 01. 디바이스 환생횟수가 더 높으면 로드 불가
		if (l_nDeviceUserReb < nUserRebirthLv )
		{
			UIMgr.SetMsg(BData.GetStrings("ui_error_device_is_current_than_cloud") + "\n(ErrorCode : 101)", true);
			return false;
		}
		
		// 02. 환생횟수는 같지만 경험치가 더 높으면 로드 불가 (최대 환생일때는 무시)
		if (l_nDeviceUserReb < MAX_REBIRTH_LEVEL && l_nDeviceUserReb == nUserRebirthLv && l_nDeviceUserExp < nUserRebirthExp )
		{
			UIMgr.SetMsg(BData.GetStrings("ui_error_device_is_current_than_cloud") + "\n(ErrorCode : 102)", true);
			return false;
		}

		// 05. 환생, 경험치 같고, 플레이 없는 경우 => 업적 횟수 검사
		if ( l_nDeviceUserReb == nUserRebirthLv && l_nDeviceUserExp == nUserRebirthExp )
		{
			if ( CheckPlaying( SaveManager.cloudData ) == false && CheckPlaying( current ) == true )
			{
				if ( GetTotalGameOver(SaveManager.cloudData) < GetTotalGameOver(current) )
				{
					UIMgr.SetMsg(BData.GetStrings("ui_error_device_is_current_than_cloud") + "\n(ErrorCode : 104)", true);
					return false;
				}
			}
		}

		// A cloud save that is equal or ahead on every rule passes.
		return true;
    }
    /// <summary>
    /// Builds "name number " with a trailing space after each part. The shown number is offset per
    /// tier: Ordeal minus 10, Legend minus 20, Myth minus 30. Example: level 25 in the Legend tier
    /// shows 5. A type not listed here returns an empty string.
    /// </summary>
    public static string GetDifficultName(int nLevel, bool bDifficultName=true, bool bDifficultNum=true)
    {
        string l_strOut = string.Empty;
        CC.DifficultData data = BData.GetDifficultData(nLevel);
        if(data.eType == CC.DifficultType.eNormal)
        {
            l_strOut += bDifficultName ? BData.GetStrings("UI0191") + " " : string.Empty;
            l_strOut += bDifficultNum ? nLevel.ToString("N0") + " " : string.Empty;
        }
        else if(data.eType == CC.DifficultType.eHard)
        {
            l_strOut += bDifficultName ? BData.GetStrings("UI0192") + " " : string.Empty;
            l_strOut += bDifficultNum ? nLevel.ToString("N0") + " " : string.Empty;
        }
        else if(data.eType == CC.DifficultType.eOrdeal)
        {
            l_strOut += bDifficultName ? BData.GetStrings("UI0305") + " " : string.Empty;
            l_strOut += bDifficultNum ? (nLevel - 10).ToString("N0") + " " : string.Empty;
        }
        else if(data.eType == CC.DifficultType.eLegend)
        {
            l_strOut += bDifficultName ? BData.GetStrings("ui_legend") + " " : string.Empty;
            l_strOut += bDifficultNum ? (nLevel - 20).ToString("N0") + " " : string.Empty;
        }
        else if (data.eType == CC.DifficultType.eMyth)
        {
            l_strOut += bDifficultName ? BData.GetStrings("ui_myth") + " " : string.Empty;
            l_strOut += bDifficultNum ? (nLevel - 30).ToString("N0") + " " : string.Empty;
        }
        return l_strOut;
    }
    /// <summary>
    /// Maps the five tiers to sprites level_0 through level_4. Any other type returns null.
    /// </summary>
    public static Sprite GetDifficultIcon(CC.DifficultType eType)
    {
        if(eType == CC.DifficultType.eNormal)
        {
            return ResourceMgr.GetEtcSprite("level_0");
        }
        else if(eType == CC.DifficultType.eHard)
        {
            return ResourceMgr.GetEtcSprite("level_1");
        }
        else if(eType == CC.DifficultType.eOrdeal)
        {
            return ResourceMgr.GetEtcSprite("level_2");
        }
        else if(eType == CC.DifficultType.eLegend)
        {
            return ResourceMgr.GetEtcSprite("level_3");
        }
        else if (eType == CC.DifficultType.eMyth)
        {
            return ResourceMgr.GetEtcSprite("level_4");
        }
        return null;
    }
    public static bool isNull(object obj)
    {
        return obj == null;
    }
    /// <summary>
    /// Looks up the room's data to get its type, then uses the type overload.
    /// </summary>
    public static string GetRoomTypeText(CC.RoomKey eKey)
    {
        return GetRoomTypeText(BData.GetRoom(eKey).eRoomType);
    }
    /// <summary>
    /// eNone maps to the "all rooms" text. Shrine has its own text, and any unlisted type gets an
    /// empty string.
    /// </summary>
    public static string GetRoomTypeText(CC.RoomType eKey)
    {
        switch (eKey)
        {
            case CC.RoomType.eFight:     return BData.GetStrings("UI0002");
            case CC.RoomType.eTrap:      return BData.GetStrings("UI0004");
            case CC.RoomType.eFunction:  return BData.GetStrings("UI0006");  
            case CC.RoomType.eShrine:	 return BData.GetStrings("UI0008");
			case CC.RoomType.eNone:		 return BData.GetStrings("ui_all_room");
            default:                    return string.Empty;    
        }
    }
    /// <summary>
    /// Computes fDefValue * (1 + fCalcPer/100)^fStanValue. Example: 100, 10 and 2 give 100 * 1.1^2
    /// = 121.
    /// </summary>
    public static double CompoundInterest(double fDefValue, double fCalcPer, double fStanValue)
    {      
        return fDefValue * Math.Pow(1.0 +(fCalcPer*0.01f), fStanValue);
    }
	/// <summary>
	/// Only trap, function and fight rooms have an upgrade cap here. Every other type returns 0.
	/// </summary>
	public static int GetRoomUpgradeMaxCount( CC.RoomType eType )
	{
		if(eType == CC.RoomType.eTrap)
		{
			return nRoomUpgradableCount;
		}
		else if(eType == CC.RoomType.eFunction)
		{
			return nFunctionRoomUpgradableCount;
		}
		else if(eType == CC.RoomType.eFight)
		{
			return nFightRoomUpgradableCount;
		}

		return 0;
	}
    public static string SetRoomTooltip(CC.RoomKey eKey, string strLevel, string strRoomDesc, bool bInherit, bool bActive, bool bUnique)
    {
        string l_strOut = string.Empty;
        l_strOut += "[Room"+eKey+"]";
        l_strOut += "[Inherit"+bInherit+"]";
        l_strOut += "[RoomActive"+bActive+"]";
        l_strOut += "[RoomUnique"+bUnique+"]";
        l_strOut += "@" + strLevel;
        l_strOut += "@" + strRoomDesc;
        return l_strOut;
    }

	/// <summary>
	/// Computes 1 + v*c / (1 + c*0.01), where v is the relic value and c is its count, so each
	/// extra copy adds less. Example: v 0.1 and c 10 give 1 + 1/1.1 ≈ 1.909.
	/// </summary>
	public static float GetRelicValueDiminish(CC.RelicKey eRelic)
	{
		return 1 + ( GetRelicValue01(eRelic) * GetRelicCount(eRelic) / (1 + ( GetRelicCount(eRelic) * 0.01f ) ) ) ;
	}
	/// <summary>
	/// Multiplicative stacking. Example: 0.1 with 3 stacks gives 0.9^3 = 0.729.
	/// </summary>
	public static double GetReduceMultiply(double fValue, int nCount)
	{
		return Math.Pow(1.0 - fValue , (double)nCount);
	}
	/// <summary>
	/// Linear stacking: the value times the count.
	/// </summary>
	public static double GetIncreaseMultiply(double fValue, int nCount)
	{
		return fValue * (double)nCount;
	}

    /// <summary>
    /// Interpolates from fValue toward fMaxValue by fRandom clamped to 0..1. Example: 10, 20 and
    /// 0.3 give 13. eNone returns 0 before any table lookup.
    /// </summary>
    public static float GetRoomComponentValue( CC.RoomComponentKey eKey, float fRandom )
    {
        if( eKey == CC.RoomComponentKey.eNone ) return 0.0f;
        CC.RoomComponentData l_cData = BData.GetRoomComponentData( eKey );
        return l_cData.fValue + ( (l_cData.fMaxValue-l_cData.fValue) * Mathf.Clamp(fRandom, 0.0f, 1.0f) );
    }

    /// <summary>
    /// Copies the owned blueprints. When bNoEnter is true, any blueprint with an enter flag set on
    /// the bottom, center or top is left out.
    /// </summary>
    public static List<CC.PlayerAreaData> GetBluePrintList( bool bNoEnter = true )
    {
        List<CC.PlayerAreaData> l_listOut = new List<CC.PlayerAreaData>();
        List<CC.PlayerAreaData> l_listData = new List<CC.PlayerAreaData>(current.dictAreaBlueprint.Values);
        for(int i=0; i<l_listData.Count; i++)
        {
            if( bNoEnter == true )
            {
                if( l_listData[i].isEnterBottom == true || l_listData[i].isEnterCenter == true || l_listData[i].isEnterTop == true ) continue;
            }            
            l_listOut.Add( l_listData[i] );
        }        
        return l_listOut;
    }

	/// <summary>
	/// Strings shorter than maxChars come back unchanged. Otherwise the loop copies up to index
	/// maxChars inclusive, which is maxChars+1 characters. It adds ".." only if the last character
	/// was not reached. Example: "abcdef" with 3 gives "abcd..", while "abcd" with 3 gives "abcd".
	/// </summary>
	public static string Truncate(string value, int maxChars)
	{
		if (string.IsNullOrEmpty(value)){ return value; }
        char[] arr = value.ToCharArray();
		if(arr == null || arr.Length < maxChars) { return value; }

		string l_strOut = string.Empty;
		bool l_bCutMax = false;
		for(int i=0; i<arr.Length; i++)
		{
			if(i > maxChars) { break; }
			l_strOut += arr[i].ToString();
			if( i == arr.Length -1) { l_bCutMax = true; }
		}
		return l_strOut + ( l_bCutMax ? string.Empty : ".." );
	}

	/// <summary>
	/// An nMax of -1 means the value comes from the player's completed step for this quest type. A
	/// step past the end of listMax falls back to the last entry. The value replaces [V1] with
	/// thousands separators.
	/// </summary>
	public static string GetQuestDesc(CC.QuestData data, int nMax = -1)
	{
		if(nMax == -1)
		{
			int nStep = GetPlayerQuestCompleteStep(data.eType);
			if(nStep >= data.listMax.Count)
			{
				nMax = data.listMax[ data.listMax.Count-1 ];
			}
			else
			{
				nMax = data.listMax[ nStep ];
			}
		}
		return data.strDesc.Replace("[V1]", nMax.ToString("N0") );
	}

    /// <summary>
    /// Max is tested before min, so when min &gt; max a large value returns max.
    /// </summary>
    public static double Clamp(double value, double min, double max)
    {
        if(value > max) return max;
        if(value < min) return min;
        return value;
    }    
    /// <summary>
    /// Returns the stored level capped at the table's nMaxLv. It returns 0 when the dictionary is
    /// null or has no entry for the key.
    /// </summary>
    public static int GetCustomDifficultStat(CC.CustomDifficultKey eKey)
    {
        if(current.dictCustomDifficult == null || current.dictCustomDifficult.ContainsKey(eKey) == false) return 0;
        int l_nVal = current.dictCustomDifficult[eKey];
        return l_nVal > BData.GetCustomDifficultData(eKey).nMaxLv ? BData.GetCustomDifficultData(eKey).nMaxLv : l_nVal;
    }
    /// <summary>
    /// Level 0 gives 0. Otherwise it computes (base + grow*(lv-1)) * multiple^(lv-1). Example: base
    /// 1, grow 0.5, multiple 1.1 at level 3 give 2 * 1.21 = 2.42.
    /// </summary>
    public static double GetCustomDifficultFactor1(CC.CustomDifficultKey eKey)
    {
        int l_nVal = GetCustomDifficultStat(eKey);
        if(l_nVal == 0) return 0.0;
        CC.CustomDifficultData l_cData = BData.GetCustomDifficultData(eKey);
        return ( l_cData.fBase1 + (l_cData.fGrow1 * (l_nVal - 1)) ) * Math.Pow(l_cData.fMultiple1, l_nVal - 1);
    }
    /// <summary>
    /// Same formula as the first factor, using the second set of table columns.
    /// </summary>
    public static double GetCustomDifficultFactor2(CC.CustomDifficultKey eKey)
    {
        int l_nVal = GetCustomDifficultStat(eKey);
        if(l_nVal == 0) return 0.0;
        CC.CustomDifficultData l_cData = BData.GetCustomDifficultData(eKey);
        return ( l_cData.fBase2 + (l_cData.fGrow2 * (l_nVal - 1)) ) * Math.Pow(l_cData.fMultiple2, l_nVal - 1);
    }
    /// <summary>
    /// Takes the level from the caller, not from current, and caps it at nMaxLv. A level of 0 or
    /// below gives 0 exp.
    /// </summary>
    public static double GetCustomDifficultRewardExp(CC.CustomDifficultKey eKey, int nVal)
    {
        CC.CustomDifficultData l_cData = BData.GetCustomDifficultData(eKey);
        nVal = nVal > l_cData.nMaxLv ? l_cData.nMaxLv : nVal;
        return nVal > 0 ? l_cData.fRewardBase + (l_cData.fRewardGrow * (nVal - 1)) : 0.0;
    }
    /// <summary>
    /// Sums the reward exp over every entry. A null dictionary gives 0.
    /// </summary>
    public static double GetCustomDifficultTotalRewardExp(Dictionary<CC.CustomDifficultKey, int> dict)
    {
        double l_nOut = 0.0;
        if(dict == null) return l_nOut;
        foreach(var n in dict)
        {
            l_nOut += GetCustomDifficultRewardExp(n.Key, n.Value);
        }
        return l_nOut;
    }

	/// <summary>
	/// Starts from uGameOverPT and applies each enabled multiplier in turn. It casts back to long
	/// after each step, so fractions are dropped at every stage. Example: 1000, difficulty 1.5
	/// gives 1500, then a custom bonus of 0.2 gives 1800.
	/// </summary>
	public static long uTotalGameOverPT(bool bDifficult, bool bCustomDifficult, bool bChallenge, bool bChallengeClear)
	{
		long l_nOut = 0;
		l_nOut = uGameOverPT;
		if(bDifficult){ l_nOut = (long)(l_nOut * GetDifficultExp( nDifficult, current.eBattleMode == CC.BattleMode.eRush ) ); }
		if(bCustomDifficult){ l_nOut = (long)(l_nOut * (1.0d + GetCustomDifficultTotalRewardExp(current.dictCustomDifficult)) ); }
		// The challenge bonus applies only when bChallengeClear is set and that challenge
		// difficulty counts as cleared. Otherwise the factor is 1.0.
		if(bChallenge){ l_nOut = (long)(l_nOut * (bChallengeClear && CheckChallengeBattleClear(current.eChallengeBatteKey, current.nChallengeBattleDiff) ? GetChallengeBattleExpBonus(current.nChallengeBattleDiff) : 1.0f) ); }
		return l_nOut;
	}

    /// <summary>
    /// Reading listRandomEvent rebuilds and redraws the candidates, so each call works from a fresh
    /// draw.
    /// </summary>
    public static CC.EventData GetRandomEvent()
    {
        List<CC.EventKey> list = listRandomEvent;
		return BData.GetEvent( list[ GetRandom(0, list.Count) ] );
    }

    /// <summary>
    /// Refreshes the absent set and keeps the start events not in it. It then draws up to five
    /// distinct keys by removing each one as it is picked. If fewer are available, fewer are
    /// returned.
    /// </summary>
    public static List<CC.EventKey> listRandomEvent
    {
        get
        {
            RefreshAbsentEvent();
            List<CC.EventKey> l_nAbleEvent = new List<CC.EventKey>();
            for(int i=0; i<BData.listEventStart.Count; i++)
            {
                if( listAbsentEvent.Contains( BData.listEventStart[i]) == false  )
                {
                    l_nAbleEvent.Add( BData.listEventStart[i] );
                }
            }

            List<CC.EventKey> l_nRandomEvent = new List<CC.EventKey>();
            while(l_nRandomEvent.Count < 5)
            {
				if( l_nAbleEvent.Count == 0 ) { break; }

                CC.EventKey l_sKey = l_nAbleEvent[  GetRandom(0, l_nAbleEvent.Count) ];
                l_nRandomEvent.Add( l_sKey );
                l_nAbleEvent.Remove(l_sKey);               
            }
            return l_nRandomEvent;
        }
    }
    /// <summary>
    /// Does list.Count swaps, each between two randomly chosen indices, which may be the same
    /// index. An empty list is left untouched.
    /// </summary>
    public static void Shuffle<T>(List<T> list)
    {
        int nRanNum1 = 0;
        int nRanNum2 = 0;
        
        T temp;
        
        for(int i=0; i<list.Count; ++i)
        {
            nRanNum1 = GetRandom(0, list.Count);
            nRanNum2 = GetRandom(0, list.Count);
            
            temp = list[nRanNum1];
            list[nRanNum1] = list[nRanNum2];
            list[nRanNum2] = temp;
        }
    }
	/// <summary>
	/// Returns null when there is no skin map, no entry for sID, or the mapped unit is missing from
	/// BData.dictUnit.
	/// </summary>
	public static CC.UnitData GetUnitSkin(short sID)
	{
		if(option.dictFallenHeroSkin == null) { return null; }
		if(option.dictFallenHeroSkin.ContainsKey(sID) == false) { return null; }

		if(BData.dictUnit.ContainsKey(option.dictFallenHeroSkin[sID] ) == false ) { return null; }

		return BData.GetUnit(option.dictFallenHeroSkin[sID]);
	}

	/// <summary>
	/// Returns current/max as a progress ratio, 0 when either side is 0, and -1 when the item or
	/// key is not tracked here. It is not clamped, so it can exceed 1. Example: current 30 and max
	/// 100 give 0.3.
	/// </summary>
	public static float GetEventProgress(CC.ItemType eType, object obj)
	{
		float l_nOut = -1.0f;
		float l_nCurrent = -1.0f;
		float l_nMax = -1.0f;
		if(eType == CC.ItemType.eRelic)
		{
			CC.RelicKey l_eKey = (CC.RelicKey)obj;
			if(l_eKey == CC.RelicKey.eDragonEgg)
			{
				// For the day-based relics, current is the number of days since the day stored in
				// the value key.
				l_nCurrent = nRefDay - GetInt(CC.ValueKey.eGetDragonEggDay);
				l_nMax = RELIC_DRAGONEGG_CHANGE_DAY;
			}
			else if(l_eKey == CC.RelicKey.eFallenDragonEgg)
			{
				l_nCurrent = GetLong(CC.ValueKey.eHarvestSoul);
				l_nMax = GC.GetRelicValue01(CC.RelicKey.eFallenDragonEgg);
			}
			else if(l_eKey == CC.RelicKey.eAsceticToken1)
			{
				// The mark and tokens 1 to 3 share the eKillHeroByMW counter. Each stage stops
				// reporting (-1) once the next stage's relic is owned.
				if(GC.CheckRelic(CC.RelicKey.eAsceticToken2) == true) { return l_nOut; }

				l_nCurrent = GetLong(CC.ValueKey.eKillHeroByMW);
				l_nMax = RELIC_ASCETICTOkEN2_MAX;
			}
			else if(l_eKey == CC.RelicKey.eAsceticToken2)
			{
				if(GC.CheckRelic(CC.RelicKey.eAsceticToken3) == true) { return l_nOut; }
				
				l_nCurrent = GetLong(CC.ValueKey.eKillHeroByMW);
				l_nMax = RELIC_ASCETICTOkEN3_MAX;
			}
			else if(l_eKey == CC.RelicKey.eAsceticToken3)
			{
				if(GC.CheckRelic(CC.RelicKey.eAsceticToken4) == true) { return l_nOut; }
				
				l_nCurrent = GetLong(CC.ValueKey.eKillHeroByMW);
				l_nMax = RELIC_ASCETICTOkEN4_MAX;
			}
			else if(l_eKey == CC.RelicKey.eAsceticMark)
			{
				if(GC.CheckRelic(CC.RelicKey.eAsceticToken1) == true) { return l_nOut; }

				l_nCurrent = GetLong(CC.ValueKey.eKillHeroByMW);
				l_nMax = RELIC_ASCETICTOkEN1_MAX;
			}
			else if(l_eKey == CC.RelicKey.eIncompleteGene)
			{
				// The gene stages work the same way on eKillHeroForGene. Each stage is hidden once
				// the next gene is owned.
				if(GC.CheckRelic(CC.RelicKey.eUpgradeGene) == true) { return l_nOut; }
				
				l_nCurrent = GetLong(CC.ValueKey.eKillHeroForGene);
				l_nMax = RELIC_INCOMPLETEGENE_MAX;
			}
			else if(l_eKey == CC.RelicKey.eUpgradeGene)
			{
				if(GC.CheckRelic(CC.RelicKey.eCompleteGene) == true) { return l_nOut; }

				l_nCurrent = GetLong(CC.ValueKey.eKillHeroForGene);
				l_nMax = RELIC_UPGRADEGENE_MAX;
			}
			else if(l_eKey == CC.RelicKey.eLockAngerStatue)
			{
				if(GC.CheckRelic(CC.RelicKey.eLiberatedAngerStatue) == true) { return l_nOut; }

				l_nCurrent = nRefDay - GetInt(CC.ValueKey.eGetLockAngerStatueDays);
				l_nMax = RELIC_GETLOCKANGERSTATUEDAYS_MAX;
			}
			else if(l_eKey == CC.RelicKey.eShadowMark)
			{
				if(GC.CheckRelic(CC.RelicKey.eShiningShadowMark) == true) { return l_nOut; }

				l_nCurrent = GetLong(CC.ValueKey.eKillStateVulnerableHero);
				l_nMax = RELIC_KILLSTATEVULNERABLEHERO_MAX;
			}

		}
		else if(eType == CC.ItemType.eRoom)
		{
			CC.RoomKey l_eKey = (CC.RoomKey)obj;
			if(l_eKey == CC.RoomKey.eWorldSeedling)
			{
				l_nCurrent = GetInt(CC.ValueKey.eEnterWorldTreeSeeding);
				l_nMax = ROOM_WORLDTREE_SEEDING_NO_ENTER;
			}
		}

		// The zero test runs first, so a zero current or max gives 0 before the -1 test. Untracked
		// keys keep both at -1 and return -1.
		l_nOut = (l_nCurrent == 0 || l_nMax == 0) ? 0.0f : ( l_nCurrent == -1 ? l_nCurrent : l_nCurrent / l_nMax );
		return l_nOut;
	}

	/// <summary>
	/// The unit must be in the unlock list. For each recipe entry needing n, it checks owned - i
	/// &gt; 0 for i from 0 to n-1, which holds when owned &gt;= n. An ingredient that is not owned
	/// fails, and entries needing 0 pass.
	/// </summary>
	public static bool CheckPossibleSpecialMonsterMake(CC.UnitData data)
	{
		bool l_bContain = BData.listUnlockModiMonster.Contains(data);
		if(l_bContain == false) { return false; }

		foreach(var unit in data.dictRecipe)
		{
			for (int i = 0; i < unit.Value; i++)
			{
				bool l_bResult = false;
				if(dictHaveUnitNoTorturing.ContainsKey(unit.Key) == true)
				{
					l_bResult = dictHaveUnitNoTorturing[ unit.Key ] - i > 0;
				}

				if(l_bResult == false) { return false; }
			}
		}

		return true;
	}

	/// <summary>
	/// Same recipe test for rooms, counting ownership from dictHaveRoom.
	/// </summary>
	public static bool CheckPossibleSpecialRoomMake(CC.RoomData data)
	{
		bool l_bContain = BData.listUnlockModiRoom.Contains(data);
		if(l_bContain == false) { return false; }

		foreach(var unit in data.dictRecipe)
		{
			for (int i = 0; i < unit.Value; i++)
			{
				bool l_bResult = false;
				if(dictHaveRoom.ContainsKey(unit.Key) == true)
				{
					l_bResult = dictHaveRoom[ unit.Key ] - i > 0;
				}

				if(l_bResult == false) { return false; }
			}
		}

		return true;
	}
}
