/*
 * Static helpers on the shared `GC` class: MW hit points with relic revival, relic counters kept
 * in `current.dictRelic`, battle stat calculation, number shortening, event value parsing, and
 * building description strings by replacing placeholders. `CalcBaseStat` is the core;
 * `GetBaseStat` and the `statMW` property feed it from player data, and `SetMWHP`/`SetMWHPRate`
 * read `statMW.fCalcHP`, so every HP change recomputes the full MW stat. All state lives in static
 * members such as `current`, `arrRoomCount` and the bonus fields, so results depend on whatever
 * those hold at call time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CC;
public partial class GC : MonoBehaviour 
{
	/// <summary>
	/// Revival comes before the game-over check. If HP is at or below zero and the phoenix feather
	/// count is positive, HP is restored to that relic's value01 rate and one count is used up. The
	/// defence page's unit is then resynced, and the popup opens only if HP is still not above
	/// zero. A relic value01 of 0 therefore still leads to game over.
	/// </summary>
	public static void CheckMawangHP()
	{
		if(current.dMWHP <= 0 && CheckRelic(RelicKey.ePhoenixFeather))
		{
			// The rate is capped at 1.0 and turned back into HP using the current max HP. For
			// example, a rate of 0.3 with fCalcHP 1000 gives dMWHP 300.
			SetMWHPRate(GetRelicValue01(RelicKey.ePhoenixFeather));
			InActiveRelic(RelicKey.ePhoenixFeather, 1);
		}

        if (pageDefence.obj != null)
        {
			if(pageDefence.obj.MWUnit != null)
			{
				pageDefence.obj.MWUnit.GetStat();
				pageDefence.obj.MWUnit.RefreshStat();
				// The on-field unit takes its HP from the shared rate, not from dMWHP, so its HP
				// stays proportional even when fFixMaxHP differs from statMW.fCalcHP.
				pageDefence.obj.MWUnit.fCurrentHP = pageDefence.obj.MWUnit.fFixMaxHP * current.fMWHPRate;
			}
            
            pageDefence.obj.RefreshTopMWHP();
        }

		if(current.dMWHP <= 0)
		{
			PopupGameOver obj = UIMgr.AddPage("PopupGameOver", true) as PopupGameOver;
			obj.Init();
		}        
    }

	/// <summary>
	/// Stores the absolute HP and derives the rate, capped at 1. With fHP 1500 and fCalcHP 1000 the
	/// rate is 1.0, but dMWHP keeps 1500 because only the rate is capped.
	/// </summary>
	public static void SetMWHP(double fHP)
	{
		current.bHPRated = true;

		current.dMWHP = fHP;
		current.fMWHPRate = Mathf.Min((float)(fHP / statMW.fCalcHP), 1.0f);
    }

	public static void SetMWHPRate(float fHPRate)
	{
		current.bHPRated = true;

		current.fMWHPRate = Mathf.Min(fHPRate, 1.0f);
		current.dMWHP = current.fMWHPRate * statMW.fCalcHP;
    }

	/// <summary>
	/// Sets the rate to 0, which makes dMWHP 0, then opens the popup directly. CheckMawangHP is
	/// skipped, so the phoenix feather is never consulted.
	/// </summary>
	public static void OnRetire()
	{
		SetMWHPRate(0);
		PopupGameOver obj = UIMgr.AddPage("PopupGameOver", true) as PopupGameOver;
		obj.Init();
	}

	/// <summary>
	/// Only keys that are already present are decremented, and counts may go below zero. CheckRelic
	/// treats a count of 0 or less as inactive, and GetRelicCount clamps it to 0.
	/// </summary>
	public static void InActiveRelic(RelicKey eKey, int nInactive = 1)
	{
		if(current.dictRelic.ContainsKey(eKey))
			current.dictRelic[eKey] -= nInactive;
    }

	public static bool CheckRelic(RelicKey eKey)
	{
		if(current.dictRelic.ContainsKey(eKey))
			return current.dictRelic[eKey] > 0;
		return false;
    }

	public static int GetRelicCount(RelicKey eKey)
	{
		if(current.dictRelic.ContainsKey(eKey))
			return current.dictRelic[eKey] <= 0 ? 0 : (int)current.dictRelic[eKey];
		return 0;
    }

	/// <summary>
	/// Requires only that the key is present, not that its count is positive. The value grows with
	/// MW level: fValue01 0.2 plus fV1Lv 0.01 at level 10 gives 0.3.
	/// </summary>
	public static float GetRelicValue01(RelicKey eKey)
	{
		if(current.dictRelic.ContainsKey(eKey))
			return BData.GetRelic(eKey).fValue01 + BData.GetRelic(eKey).fV1Lv * current.dataMW.nLevel;
		return 0f;
	}

	/// <summary>
	/// Same level-scaled value, rounded by Mathf.RoundToInt, which sends .5 to the even integer.
	/// </summary>
	public static int GetRelicValue01ToInt(RelicKey eKey)
	{
		if(current.dictRelic.ContainsKey(eKey))
			return Mathf.RoundToInt(BData.GetRelic(eKey).fValue01 + BData.GetRelic(eKey).fV1Lv * current.dataMW.nLevel);
		return 0;
	}
    

	/// <summary>
	/// Unlike value01, value02 has no level term.
	/// </summary>
	public static float GetRelicValue02(RelicKey eKey)
	{
		if(current.dictRelic.ContainsKey(eKey))
			return BData.GetRelic(eKey).fValue02;
		return 0f;
	}

	public static int GetRelicValue02ToInt(RelicKey eKey)
	{
		if(current.dictRelic.ContainsKey(eKey))
			return Mathf.RoundToInt(BData.GetRelic(eKey).fValue02);
		return 0;
	}

	/// <summary>
	/// Filters GetPlayerMonsterList(true) by battle area UID into a new list, which is empty when
	/// nothing matches.
	/// </summary>
	public static List<PlayerMonsterData> GetBatchMonsterByArea(long uID)
	{
		List<PlayerMonsterData> list = new List<PlayerMonsterData>();

		List<PlayerMonsterData> mList = GetPlayerMonsterList(true);
		for(int i=0;i<mList.Count;i++)
		{
			if(mList[i].uBattleAreaUID == uID)
				list.Add(mList[i]);
		}
		return list;
    }

	/// <summary>
	/// Builds stats in a fixed order: merge skills, set base values, add area bonuses, apply the MW
	/// or monster spec-up, apply area and equipment multipliers, then skill effects, upgrades and
	/// the skill factor. Flat additions come before multipliers, so moving a step changes results.
	/// Heroes take a separate branch that skips everything before the skill phase.
	/// </summary>
	public static BattleStat CalcBaseStat(short sID, bool bUpgrade, int nUpgrade, bool isHero, bool isMW, int nLevel, byte byGrade, List<SkillKey> _listSkill, Dictionary<LevelUpKey, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> dictLevelUp,
	List<PlayerEquipmentData> listEquipment, long uAreaID = 0)
	{	
		UnitData data = BData.GetUnit(sID);
		BattleStat stat = new BattleStat();

		// An upgraded unit gets one extra growth step on HP, attack and defence.
		int nUpgLevel = bUpgrade ? 1 : 0;	//진화 보정
		stat.fActionSpd = 1;

		//Set skill
		List<SkillKey> listSkill = new List<SkillKey>();
		for(int i = 0; i < _listSkill.Count; i++)
		{
			if(listSkill.Contains(_listSkill[i]))
				continue;
			listSkill.Add(_listSkill[i]);                
		}
		for(int i = 0; i < listEquipment.Count; i++)
		{
			for(int j = 0; j < listEquipment[i].listSkill.Count; j++)
			{
				if(listSkill.Contains(listEquipment[i].listSkill[j]))
					continue;
				listSkill.Add(listEquipment[i].listSkill[j]);
			}
		}

		if(!isHero)
		{
			// The grade difference is kept as an int so that a grade below data.byGrade goes
			// negative and the following check clamps it to zero.
			int byGradeFactor = byGrade - data.byGrade;
			if(byGradeFactor < 0)
				byGradeFactor = 0;

			//BaseStat
			stat.fCalcHP = data.fHPBase + data.fHPGrow * (nUpgLevel + byGradeFactor) + (listEquipment.Count > 0 ? BData.GetEquipment(listEquipment[0].sID).fHP : 0);
			stat.fCalcAtk = data.fATKBase + data.fATKGrow * (nUpgLevel + byGradeFactor) + (listEquipment.Count > 0 ? BData.GetEquipment(listEquipment[0].sID).fAttack : 0);
			stat.fCalcDef = data.fDEFBase + data.fDEFGrow * (nUpgLevel + byGradeFactor) + (listEquipment.Count > 0 ? BData.GetEquipment(listEquipment[0].sID).fDefence : 0);

			//기지 생명 에 의한 상승
			BattleAreaData bData = GetBattleAreaData(uAreaID);	//입장시는 이걸 타지만
			// For MW, area 0 usually finds nothing, so the lookup falls back to the room in
			// current.uDLRoom.
			if(isMW && bData == null)
				bData = GetBattleAreaData(GC.current.uDLRoom);	//필망을 했을때 이 분기로 들어온다.
			if(bData != null)
			{
                stat.fCalcAtk += bData.fMonsterAtkBonus;
                stat.fCalcDef += bData.fMonsterDefBonus;
                stat.fCalcHP += bData.fMonsterHPBonus;
            }		

			//스펙업		
			if(isMW)
			{
				//마왕
				stat.fCalcHP += data.fHPGrow * nLevel + GetMWStat(BuffKey.eHP);
				stat.fCalcAtk += data.fATKGrow * nLevel + GetMWStat(BuffKey.eAttack);
				stat.fCalcDef += data.fDEFGrow * nLevel + GetMWStat(BuffKey.eDefence);
				// MW action speed starts at 2 instead of 1.
				stat.fActionSpd *= 2;

                //버프 유닛 적용
                stat.fCalcHP += fUnitBonusHP;
                stat.fCalcHP *= fUnitBonusHPRate;
                stat.fCalcAtk += fUnitBonusAtk;
                stat.fCalcAtk *= fUnitBonusAtkRate;
                stat.fCalcDef += fUnitBonusDef;
                stat.fCalcDef *= fUnitBonusDefRate;

                //어시스트 보상(먼저 바른업된다.)
                stat.fCalcHP *= fMWBonusHP;
                stat.fCalcAtk *= fMWBonusAtk;
                stat.fCalcDef *= fMWBonusDef;
			}
			else
			{
				//몬스터
				//레벨업
				CodeStage.AntiCheat.ObscuredTypes.ObscuredInt nCount = 0;
				// Walks each enum range inclusively, so it relies on the four level-up keys of
				// each stat being consecutive. Each bought count multiplies that key's value.
				for(LevelUpKey i = LevelUpKey.eLVHP1; i <= LevelUpKey.eLVHP4; i++)
				{
					if(dictLevelUp.TryGetValue(i, out nCount))
						stat.fCalcHP += BData.GetLevelUp(i).fValue * nCount;
				}

				for(LevelUpKey i = LevelUpKey.eLVATK1; i <= LevelUpKey.eLVATK4; i++)
				{
					if(dictLevelUp.TryGetValue(i, out nCount))
						stat.fCalcAtk += BData.GetLevelUp(i).fValue * nCount;
				}

				for(LevelUpKey i = LevelUpKey.eLVDEF1; i <= LevelUpKey.eLVDEF4; i++)
				{
					if(dictLevelUp.TryGetValue(i, out nCount))
						stat.fCalcDef += BData.GetLevelUp(i).fValue * nCount;
				}

                //버프 유닛 적용
                stat.fCalcHP += fUnitBonusHP;
                stat.fCalcHP *= fUnitBonusHPRate;
                stat.fCalcAtk += fUnitBonusAtk;
                stat.fCalcAtk *= fUnitBonusAtkRate;
                stat.fCalcDef += fUnitBonusDef;
                stat.fCalcDef *= fUnitBonusDefRate;
				//위상을 통한 업스 보정
				if(GC.CheckRelic(RelicKey.eMawangAtkByShrineCnt))
				{
					// Attack is scaled by 1 plus shrine count times the relic value. For example,
					// 3 shrines and 0.05 gives ×1.15.
					stat.fCalcAtk *= (1+(arrRoomCount[(int) RoomType.eShrine]*GC.GetRelicValue01(RelicKey.eMawangAtkByShrineCnt)));
				}
				if(GC.CheckRelic(RelicKey.eMawangDefByShrineCnt))
				{
					stat.fCalcDef *= (1+(arrRoomCount[(int) RoomType.eShrine]*GC.GetRelicValue01(RelicKey.eMawangDefByShrineCnt)));
				}
			}
			// Area rates are applied after all flat additions. Defence uses fewer factors than
			// attack and HP, and speed is multiplied by (1 + fMonsterAspBonusRate) × fMonAspBonus.
			if(bData != null)
			{
				stat.fCalcAtk *= bData.fMonsterAtkBonusRate * bData.fMonsterAtkBonusRate2 * bData.fMonStatBonus * bData.fMonATKBonus; 
				stat.fCalcDef *= bData.fMonsterDefBonusRate * bData.fMonStatBonus; 
				stat.fCalcHP *= bData.fMonsterHPBonusRate * bData.fMonStatBonus * bData.fMonHPBonus;
				stat.fActionSpd *= (1+bData.fMonsterAspBonusRate) * bData.fMonAspBonus;
			}
			// Any equipment at all enables this attack multiplier, whatever the equipment is.
			if(listEquipment.Count > 0)
			{
				stat.fCalcAtk *= fEquipMonBonusAtk;
			}
			if(GC.fMonsterBonusATkBySoulRate > 0)
			{
				stat.fCalcAtk *= (1 + fMonsterBonusATkBySoulRate);
			}
		}
		else
		{			
			//용사 체력	[unit 체력값]*PlayerGrowthData의 체력
			float fFacBossHP = (eBattleType == TaskKey.eBossBattle ? 1.5f : 1f);
			// Hero HP and attack come from the base values times the hero growth factors, raised
			// 1.5× in boss battles. Defence is 0, and grade, level and equipment stats are
			// ignored, though skills below still apply.
			stat.fCalcHP = data.fHPBase * fHeroHealth * fFacBossHP;
			stat.fCalcAtk = data.fATKBase * fHeroAttack * fFacBossHP;
			stat.fActionSpd *= (float)fHeroSpeed;
			stat.fCalcDef = 0;
		}

		//Set skill
		float fCalcSkillFactor = 0;
		if(listSkill.Contains(SkillKey.eFallenFarmer))
			fCalcSkillFactor += BData.GetSkill(SkillKey.eFallenFarmer).fValue01;


		SkillData skill;
		double dAdd = 0;
		// Skill multipliers are applied in list order and stack by multiplication. eComboAttack
		// with value01 0.2 multiplies speed by 0.8.
		for(int i = 0; i < listSkill.Count; i++)
		{
			skill = BData.GetSkill(listSkill[i]);
			switch(skill.eID)
			{
			case SkillKey.eFallenEliteAsura:
			case SkillKey.eFallenTekken:
			case SkillKey.eEliteAsura:
				fCalcSkillFactor += skill.fValue02;
				break;
			case SkillKey.eFallenEliteJudicator:
			case SkillKey.eFallenBlaster:
			case SkillKey.eComboAttack:
				stat.fActionSpd *= (1 - skill.fValue01);
				break;
			case SkillKey.eFallenEliteHeavyGunner:
				stat.fCalcAtk *= (1 - skill.fValue01);
				break;
			case SkillKey.eCerberos:
				stat.fCalcAtk *= (1 - skill.fValue02);
				break;
			case SkillKey.eFallenSaint:
				stat.fCalcHP *= (1 + skill.fValue02);
				break;
			case SkillKey.eHeavyGunner:
			case SkillKey.eRush:
				stat.fActionSpd *= (1 + skill.fValue01);
				stat.fCalcAtk *= (1 - skill.fValue02);
				break;
			}

			for(int j = 0; j < skill.arrStartBuffKey.Length; j++)
			{
				// The bonus is rounded up from the attack as it stands at this point, so an
				// earlier attack start buff raises later ones. With a factor of 0.1 and attack
				// 155, 15.5 becomes 16.
				dAdd = System.Math.Ceiling(skill.arrStartBuffAtkFac[j] * stat.fCalcAtk);
				// Start buff keys other than attack, defence and HP change nothing here.
				switch(skill.arrStartBuffKey[j])
				{
				case BuffKey.eAttack:
					stat.fCalcAtk += skill.arrStartBuffValue[j] + dAdd;
					break;
				case BuffKey.eDefence:
					stat.fCalcDef += skill.arrStartBuffValue[j] + dAdd;
					break;
				case BuffKey.eHP:
					stat.fCalcHP += skill.arrStartBuffValue[j] + dAdd;
					break;
				}
			}
		}

		if(nUpgrade > 0)
		{
			// Upgrades count only up to 10; with nUpgrade 15 and a per-upgrade value of 0.04 the
			// factor is 10 * 0.04 = 0.4, so every stat is multiplied by 1.4.
			float factor = System.Math.Min(10, nUpgrade) * fMonPowerUpPerUpgrade;	//최대 10강(40%)까지만 효과적용
			stat.fCalcHP *= (1 + factor);
			stat.fCalcAtk *= (1 + factor);
			stat.fCalcDef *= (1 + factor);
		}
		if(fCalcSkillFactor > 0)
		{
			// Applied after the upgrade multiplier, so the two multiply together: an upgrade
			// factor of 0.4 and a skill factor of 0.1 give 1.4 × 1.1 = 1.54.
			stat.fCalcHP *= (1 + fCalcSkillFactor);
			stat.fCalcAtk *= (1 + fCalcSkillFactor);
			stat.fCalcDef *= (1 + fCalcSkillFactor);
		}

		return stat;
	}

	public static BattleStat GetBaseStat(PlayerMonsterData data, bool bUpg, int nUpg = 0, bool isMW = false, List<SkillKey> listSkill = null)
	{	
		// The caller's overrides are merged with the stored data. bUpg is OR-ed with the stored
		// flag, nUpg is added to the stored upgrades, and MW is detected by reference equality
		// with current.dataMW. A listSkill override replaces only the stored skills; equipment
		// skills are still merged in, and the unit is never treated as a hero.
		return CalcBaseStat(
			data.sID, 
			data.bUpgrade || bUpg,
			data.nUpgrade + nUpg,
			false, 
			data == GC.current.dataMW || isMW,
			data.nLevel,
			data.byGrade,
			listSkill == null ? data.listSkill : listSkill,
			data.dictLevelUp, 
			data.listNewEquipment,
			data.uBattleAreaUID
		);
	}

	/// <summary>
	/// Recomputed on every access with area 0, which leads to the uDLRoom fallback. Without dataMW
	/// it returns fixed stats of 100 HP, 30 attack and 10 defence.
	/// </summary>
	public static BattleStat statMW
	{
		get
		{
			if(current.dataMW != null)
			{
				return CalcBaseStat(GC.current.dataMW.sID,
					GC.current.dataMW.bUpgrade,
					GC.current.dataMW.nUpgrade,
					false,
					true, 
					GC.current.dataMW.nLevel,
					GC.current.dataMW.byGrade,
					GC.current.dataMW.listSkill,
					GC.current.dataMW.dictLevelUp,
					GC.current.dataMW.listNewEquipment,
					0
				);
			}
			else
			{
				return new BattleStat(){fActionSpd = 1, fCalcHP = 100, fCalcAtk = 30, fCalcDef = 10};
			}
		}
	}

    public static string ConvertToShortenNumber(double fNum)
    {
        // The sign is dropped, so negative values come out without a minus sign.
        fNum = System.Math.Abs(fNum);
        int idx = 0;
        // The limits are 10eN, which is 10 to the power N+1. For example, 12,345 is above 10e3
        // (10,000), so it becomes 12.345, is formatted as "12" and is followed by strShortNum[1].
        // 9,999 keeps index 0.
        if (fNum > 10e24)
        {
            fNum *= 1e-24f;
            idx = 8;
        }
        else if (fNum > 10e21)
        {
            fNum *= 1e-21f;
            idx = 7;
        }
        else if (fNum > 10e18)
        {
            fNum *= 1e-18f;
            idx = 6;
        }
        else if (fNum > 10e15)
        {
            fNum *= 1e-15f;
            idx = 5;
        }
        else if (fNum > 10e12)
        {
            fNum *= 1e-12f;
            idx = 4;
        }
        else if (fNum > 10e9f)
        {
            fNum *= 1e-9f;
            idx = 3;
        }
        else if (fNum > 10e6f)
        {
            fNum *= 1e-6f;
            idx = 2;
        }
        else if (fNum > 10e3f)
        {
            fNum *= 1e-3f;
            idx = 1;
        }

        // N0 rounds to a whole number and uses the current culture's group separator. The index
        // runs from 0 to 8.
        return fNum.ToString("N0") + strShortNum[idx];
    }

	/// <summary>
	/// Expects "TYPE,value" and returns the parsed value boxed. An unknown type gives null, and
	/// text without a comma throws an index error at val[1]. Enum.Parse is case-sensitive, and
	/// float.Parse follows the current culture.
	/// </summary>
	public static object ConvertEventValue(string strVal)
	{
        string[] val = strVal.Split(new char[] { ',' });

		if(val[0].Equals("RELICKEY"))
		{
			return (RelicKey)Enum.Parse(typeof(RelicKey), val[1]);
		}
		else if(val[0].Equals("BUFFKEY"))
		{
			return (BuffKey)Enum.Parse(typeof(BuffKey), val[1]);
		}
		else if(val[0].Equals("SHORT"))
		{
			return short.Parse(val[1]);
		}
		else if(val[0].Equals("ROOMKEY"))
		{
			return (RoomKey) Enum.Parse(typeof(RoomKey), val[1]);
		}
		else if(val[0].Equals("INT"))
		{
			return int.Parse(val[1]);
		}
		else if(val[0].Equals("FLOAT"))
		{
			return float.Parse(val[1]);
		}
		return null;
	}
    

	public static int[] GetRoomCount()	
	{	
		// Returns the shared array itself, so any writes by callers change arrRoomCount.
		return arrRoomCount;
	}
	
	public static string GetRoomDesc(RoomKey eID, int nLv = 0, bool bUpg = false, int nUpg = 0)
    {
		// An upgrade preview raises the level by 2 before the damage and values are computed.
		if(bUpg)
			nLv += 2;
		return GetRoomDesc(eID, GetRoomDamage(eID, nLv, nUpg), GetRoomValue1(eID, nLv, nUpg), GetRoomValue2(eID, nLv, nUpg), GetRoomBuffValue(eID, nLv, nUpg), bUpg, nUpg);
    }

	public static string GetRoomDesc(BattleAreaData bData, bool bUpg = false, int nUpg = 0, bool bCompareVal1 = false, bool bCompaireVal2 = false, bool bCompareDmg = false, bool bCompareMaxSoul = false)
	{
		return GetRoomDesc(bData.eRoomID, bData.fDamage, bData.fValue1, bData.fValue2, bData.arrBuffValue, bUpg, nUpg, bCompareVal1, bCompaireVal2, bCompareDmg, bCompareMaxSoul, bData.nPrisonCapacity, bData.nSoulCapacity, bData.uID);
	}

	/// <summary>
	/// The text is built by a chain of Replace calls. Buff tokens become orange buff names. Prison
	/// rooms add prisoner bonuses to V1, and altar rooms recompute V2. Each value token is then
	/// wrapped in the strUpg or strNoUpg template through its [TEXT] token. Each condition reads as
	/// (bUpg and the grow value is above 0) or the matching compare flag.
	/// </summary>
	public static string GetRoomDesc(RoomKey eID, float fDmg, float fV1, float fV2, int[] arrBuffValue, bool bUpg, int nUpg = 0, 	bool bCompareVal1 = false, bool bCompaireVal2 = false, bool bCompareDmg = false, bool bCompareMaxSoul = false
                                     , int nPrisonerBonus = 0, int nSoulBonus = 0, long uID = -1)
    {
		RoomData data = BData.GetRoom(eID);

		string str = data.strDesc;

		List<BuffData> listBuff = new List<BuffData>(BData.dictBuff.Values);
		for(int i = 0; i < listBuff.Count; i++)
		{
			str = str.Replace(listBuff[i].strReplace, "<color='orange'>" + BData.GetStrings(listBuff[i].strName) + "</color>");		
		}

		//포로 추가
		if(data.bPrison)
			fV1 += GC.nMaxPrisonerBonus + (int)GC.GetRebirthStoreFactor(ValueKey.eSavePrisonerPro) + (int)GC.GetRebirthStoreFactor(ValueKey.eSavePrisonerPro2) + nPrisonerBonus;

        //영혼 추가
        if (data.bAlter)
        {
            // With fV2 10, soul bonus 5, component bonus 0 and rate 1.5, the result is 22.5, which
            // RoundToInt makes 22. A rate of 0 or less counts as 1.
            fV2 = Mathf.RoundToInt((fV2 + GC.nMaxSoulBonus + GetComponentSoulBonus(uID, nSoulBonus)) * (GC.fMaxSoulBonusRate > 0 ? GC.fMaxSoulBonusRate : 1));   //비율로 +
		}


		str = str.Replace("[V1]", (bUpg && data.fGrow01 > 0 || bCompareVal1 ? strUpg : strNoUpg).Replace("[TEXT]", fV1.ToString("N0"))).Replace("[V1P]", (bUpg && data.fGrow01 > 0 || bCompareVal1 ? strUpg : strNoUpg).Replace("[TEXT]", fV1.ToString("P0")));
		str = str.Replace("[V2]", (bUpg && data.fGrow02 > 0 || bCompaireVal2 ? strUpg : strNoUpg).Replace("[TEXT]", fV2.ToString("N0"))).Replace("[V2P]", (bUpg && data.fGrow02 > 0 || bCompaireVal2 ? strUpg : strNoUpg).Replace("[TEXT]", fV2.ToString("P0")));
		// Damage is shown as a range from 1 to fDmg.
		str = str.Replace("[DMG]", (bUpg && data.fDamageGrow > 0 || bCompareDmg ? strUpg : strNoUpg).Replace("[TEXT]", 1f.ToString("N0") + "~" + fDmg.ToString("N0")));
		// [MAX_SOUL] shows the adjusted fV2, and its highlight follows fGrow02.
		str = str.Replace("[MAX_SOUL]", (bUpg && data.fGrow02 > 0 || bCompareMaxSoul ? strUpg : strNoUpg).Replace("[TEXT]", fV2.ToString("N0")));

		str = str.Replace("[SOUL]", BData.GetStrings("ui_soul"));

        for (int i = 0; i < arrBuffValue.Length; i++)
        {
            // Tokens are named [BV], [BV2], [BV3] and so on. arrBuffGrow is read at each index of
            // arrBuffValue, so it must be at least as long.
            str = str.Replace("[BV" + (i == 0 ? string.Empty : (i + 1).ToString()) + "]", (bUpg && data.arrBuffGrow[i] > 0 ? strUpg : strNoUpg).Replace("[TEXT]", arrBuffValue[i].ToString("N0")));
        }		

		return str;
	}

	/// <summary>
	/// Besides buff names, power tokens are replaced with a label and the power name. When fV1Lv is
	/// above 0, a per-level text is appended after both [V1] and [V1P].
	/// </summary>
	public static string GetRelicDesc(RelicKey eID)
    {
		RelicData data = BData.GetRelic(eID);

		string str = data.strDesc;

		List<BuffData> listBuff = new List<BuffData>(BData.dictBuff.Values);
		for(int i = 0; i < listBuff.Count; i++)
			str = str.Replace(listBuff[i].strReplace, "<color='orange'>" + BData.GetStrings(listBuff[i].strName) + "</color>");
		List<PowerData> listPower = new List<PowerData>(BData.dictPower.Values);
		for(int i = 0; i < listPower.Count; i++)
		{
			str = str.Replace(listPower[i].strReplace, "<color='orange'>'" + BData.GetStrings("UI0124") + " : " + BData.GetStrings(listPower[i].strName) + "'</color>");
		}

		string strLv = string.Empty;
		if(data.fV1Lv > 0)
		{
			strLv = BData.GetStrings("UI0266").Replace("[V1]", data.fV1Lv.ToString("###0.0#"));
		}
		str = str.Replace("[V1]", data.fValue01.ToString("N0") + strLv).Replace("[V1P]", data.fValue01.ToString("P0") + strLv);
        str = str.Replace("[V2]", data.fValue02.ToString("N0")).Replace("[V2P]", data.fValue02.ToString("P0"));

        str = str.Replace("[MANACRYSTAL]", "<color='cyan'>" + BData.GetStrings("UI0125") + "</color>").Replace("[EMPTY_MANACRYSTAL]", "<color='cyan'>" + BData.GetStrings("UI0126") + "</color>");

        return str;
    }

	public static string GetRoomComponentDesc(RoomComponentKey eID, float fValue, float fMaxValue = -1, bool bShowMax = false)
	{
		RoomComponentData data = BData.GetRoomComponentData(eID);
		// A line naming the room type the component can be placed in is put before the
		// description.
		string str = "<color=orange>(" + BData.GetStrings("ui_able_set_room_component").Replace("[V1]", GetRoomTypeText(data.eType)) + ")</color>\n" + data.strDesc;

		List<BuffData> listBuff = new List<BuffData>(BData.dictBuff.Values);
		for(int i = 0; i < listBuff.Count; i++)
			str = str.Replace(listBuff[i].strReplace, "<color='orange'>" + BData.GetStrings(listBuff[i].strName) + "</color>");

		// The "~max" part is appended only when bShowMax is set, so fMaxValue's default of -1 is
		// never shown otherwise.
		str = str.Replace("[V1]", fValue.ToString("N0") + (bShowMax ? "~" + fMaxValue.ToString("N0") : string.Empty)).Replace("[V1P]", fValue.ToString("P0") + (bShowMax ? "~" + fMaxValue.ToString("P0") : string.Empty));


		return str;
	}

	public static string GetSkillDesc(SkillKey eID, float fDmg = 1)
    {
		SkillData data = BData.GetSkill(eID);

		string str = string.Empty;
		// Skills whose type is not normal get an extra header line.
		if(data.eType != SkillType.eNormal)
			str += "(" + BData.GetStrings("UI0340") + ")\n";

		str += data.strDesc;

		List<BuffData> listBuff = new List<BuffData>(BData.dictBuff.Values);
		for(int i = 0; i < listBuff.Count; i++)
			str = str.Replace(listBuff[i].strReplace, "<color='orange'>" + BData.GetStrings(listBuff[i].strName) + "</color>");

		str = str.Replace("[DMG]", data.fDamage.ToString("N0") + (data.fAtkFac > 0 ? "(+" + data.fAtkFac.ToString("##0.0#") + BData.GetStrings("UI0094") + ")" : string.Empty));
		str = str.Replace("[HEAL]", data.fHeal.ToString("N0") + (data.fAtkFac > 0 ? "(+" + data.fAtkFac.ToString("##0.0#") + BData.GetStrings("UI0094") + ")" : string.Empty));
		str = str.Replace("[CHARGE]", data.nCharge.ToString("N0"));
		str = str.Replace("[REPEAT]", data.nRepeat.ToString("N0"));
        // [VATK] shows fValueAtk × fDmg, followed by the raw factor. With the default fDmg of 1
        // the two numbers match.
        str = str.Replace("[VATK]", (data.fValueAtk * fDmg).ToString("N0") + "(=" + data.fValueAtk.ToString("N1") + BData.GetStrings("UI0094") + ")");
		str = str.Replace("[V1]", data.fValue01.ToString("N0") + (data.fV1LvFac > 0 ? "(+" + data.fV1LvFac.ToString("##0.0#") + BData.GetStrings("UI0123") + ")" : string.Empty)).Replace("[V1P]", data.fValue01.ToString("P0"));
		str = str.Replace("[V2]", data.fValue02.ToString("N0")).Replace("[V2P]", data.fValue02.ToString("P0"));

        for (int i = 0; i < data.arrBuffValue.Length; i++)
        {
            str = str.Replace("[BV" + (i == 0 ? string.Empty : (i + 1).ToString()) + "]", data.arrBuffValue[i].ToString() + (data.arrBuffAtkFac[i] > 0 ? "(+" + data.arrBuffAtkFac[i].ToString("##0.0#") + BData.GetStrings("UI0094") + ")" : string.Empty));
        }
        // Start buff tokens follow the same naming as buff tokens: [SBV], [SBV2] and so on.
        for (int i = 0; i < data.arrStartBuffValue.Length; i++)
        {
            str = str.Replace("[SBV" + (i == 0 ? string.Empty : (i + 1).ToString()) + "]", data.arrStartBuffValue[i].ToString() + (data.arrStartBuffAtkFac[i] > 0 ? "(+" + data.arrStartBuffAtkFac[i].ToString("##0.0#") + BData.GetStrings("UI0094") + ")" : string.Empty));
        }

        return str;
	}

	public static string GetRebirthStoreDesc(ValueKey eKey)
	{
		RebirthStoreData data = BData.GetRebirthStore(eKey);
		string str = string.Empty;
		// Only these three subcategories fill in [V1] and [V1P]. Each unlock subcategory below
		// replaces a single name token, and any other subcategory returns the raw description.
		if(data.eSubCategory == RebirthStoreCategory.eUnit || data.eSubCategory == RebirthStoreCategory.eFunction || data.eSubCategory == RebirthStoreCategory.eWakeMW)
		{			
			str = data.strDesc;
			switch(data.eKey)
			{
			// Each pair of keys maps to a fixed unit id from 1001 to 1009, which supplies
			// [UNIT_NAME].
			case ValueKey.eMWBonusExp1001:
			case ValueKey.eLilithWake:
				str = str.Replace("[UNIT_NAME]", BData.GetUnit(1001).strName);
				break;
			case ValueKey.eMWBonusExp1002:
			case ValueKey.eElizabethWake:
				str = str.Replace("[UNIT_NAME]", BData.GetUnit(1002).strName);
				break;
			case ValueKey.eMWBonusExp1003:
			case ValueKey.eRebeccaWake:
				str = str.Replace("[UNIT_NAME]", BData.GetUnit(1003).strName);
				break;
			case ValueKey.eMWBonusExp1004:
			case ValueKey.eEmmaWake:
				str = str.Replace("[UNIT_NAME]", BData.GetUnit(1004).strName);
				break;
			case ValueKey.eMWBonusExp1005:
			case ValueKey.eTaniaWake:
				str = str.Replace("[UNIT_NAME]", BData.GetUnit(1005).strName);
				break;
			case ValueKey.eMWBonusExp1006:
			case ValueKey.eFloriaWake:
				str = str.Replace("[UNIT_NAME]", BData.GetUnit(1006).strName);
				break;
			case ValueKey.eMWBonusExp1007:
			case ValueKey.eMarielleWake:
				str = str.Replace("[UNIT_NAME]", BData.GetUnit(1007).strName);
				break;
			case ValueKey.eIreaWake:
			case ValueKey.eMWBonusExp1008:
				str = str.Replace("[UNIT_NAME]", BData.GetUnit(1008).strName);
				break;
			case ValueKey.eMWBonusExp1009:		
			case ValueKey.eViperWake:
				str = str.Replace("[UNIT_NAME]", BData.GetUnit(1009).strName);
				break;
			}

			// Torture bonus keys are recognised by their enum name text, and strValue must parse
			// as a TortureToolKey.
			if(data.eKey.ToString().Contains("eTortureBonus"))
			{
				str = str.Replace("[TORTURE_NAME]", BData.GetTortureToolData((TortureToolKey)Enum.Parse(typeof(TortureToolKey), data.strValue)).strName);
			}
			str = str.Replace("[V1]", "<color='yellow'>" + data.fValue + "</color>").Replace("[V1P]", "<color='yellow'>" + data.fValue.ToString("P0") + "</color>");
		}		
		else if(data.eSubCategory == RebirthStoreCategory.eUnlockUnit)	
		{
			str = data.strDesc.Replace("[UNIT_NAME]", BData.GetUnit((short) data.fValue).strName);
		}
		else if(data.eSubCategory == RebirthStoreCategory.eUnlockRoom)	
		{
			str = data.strDesc.Replace("[ROOM_NAME]", BData.GetRoom((RoomKey) Enum.Parse(typeof(RoomKey), data.strValue)).strName);
		}
		else if(data.eSubCategory == RebirthStoreCategory.eUnlockRelic)	
		{
			str = data.strDesc.Replace("[RELIC_NAME]", BData.GetRelic((RelicKey) Enum.Parse(typeof(RelicKey), data.strValue)).strName);
		}
		else if(data.eSubCategory == RebirthStoreCategory.eUnlockEvent)	
		{
			str = data.strDesc.Replace("[EVENT_NAME]", BData.GetEvent((EventKey) Enum.Parse(typeof(EventKey), data.strValue)).strName);
		}
		else if(data.eSubCategory == RebirthStoreCategory.eUnlockEquip)	
		{
			str = data.strDesc.Replace("[EQUIPMENT_NAME]", BData.GetEquipment((short)data.fValue).strName);
		}						
		else if(data.eSubCategory == RebirthStoreCategory.eUnlockSkin)	
		{
			// Skin and torture unlocks build their text from strName, not strDesc.
			str = data.strName.Replace("[SKIN_NAME]", BData.GetUnitSkinData((UnitSkinKey) Enum.Parse(typeof(UnitSkinKey), data.strValue)).strName);
		}
		else if(data.eSubCategory == RebirthStoreCategory.eUnlockTorture)	
		{
			str = data.strName.Replace("[TORTURE_NAME]", BData.GetTortureToolData((TortureToolKey)Enum.Parse(typeof(TortureToolKey), data.strValue)).strName);
		}
		else if(data.eSubCategory == RebirthStoreCategory.eUnlockUnitSkin)	
		{
			// The unit id is taken from fValue, cast to short.
			str = data.strName.Replace("[SKIN_NAME]", BData.GetStrings("ui_skin") + ":" + BData.GetUnit((short)data.fValue).strName);
		}
		else
		{
			str = data.strDesc; 
		}
	
		return str;     
    }


}
