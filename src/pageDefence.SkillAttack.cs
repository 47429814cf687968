/*
 * Resolves unit skills on the defence page. A trap skill places its buff on every room returned
 * for the caster's current area, while an attack skill works out its targets, misses, damage and
 * side effects. OnSkillAttack first sets the repeat count, target count, damage factor and
 * miss/true-damage flags from the skill data and unit bonuses. Then, on each repeat, it refills a
 * shared target list and resolves each target. Counterattacks call OnSkillAttack again with a
 * forced target, which fills listSkillCounter rather than the listSkillAttack that an unforced
 * call iterates.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class pageDefence : UIMgr 
{
	// ----------------------------------------------------------------------------------------------
	public void OnSkillTrap(Unit unit, CC.SkillKey eSkill)
	{
		List<Room>	listRoom	= new List<Room>();	//가는 방리스트
        CC.SkillData skillData = BData.GetSkill(eSkill);
        // The skill data is fetched before this check, but without an area no rooms are looked up
        // and no buff is placed.
        if(unit.nowArea == null)
            return;

        listRoom.AddRange(GetTargetRoom(unit.nowArea.uAreaUID, skillData.eTarget));	//ui 방호출 하는곳 .. 상대팀의 유닛의 스킬 타겟을 가져옴.

		for(int i = 0; i < listRoom.Count; i++)
		{
			// Each target room gets the skill's buff, scaled by the caster's fixed attack value.
			listRoom[i].AddBuff(eSkill, unit.fFixAtk);
		}
	}

	// ----------------------------------------------------------------------------------------------
    public void OnSkillAttack(Unit unit, CC.SkillKey eSkill, Unit forceTarget = null) //forceTarget = 공격할 대상 기본값 null
	{
		// An unset skill is treated as the basic attack.
		if (eSkill == CC.SkillKey.eNone)
			eSkill = CC.SkillKey.eAttack;
		
		CC.SkillData skillData = BData.GetSkill(eSkill);

		CC.TargetFindType eTarget		= skillData.eTarget;
		bool bMiss			= false;
		int nListCount		= 1;
		int nRepeat			= 1;
		int nDamageCount	= 1;
		
		// A skill repeat count of zero means one pass.
		if (skillData.nRepeat != 0 )	//공격회수가 0이 아니면 스킬의 공격회수를 적용
			nRepeat			= skillData.nRepeat;
		
		// For example, a skill repeat of 2 plus a unit bonus of 1 gives 3 passes.
		nRepeat				= nRepeat + unit.nAttackRepeatBonus;
		// Starts at one target, then adds the unit's bonus targets.
		nListCount			+= unit.nAttackTargetBonus;

		if (unit.isMW)
			nListCount += GC.nMWAttackTargetPlus;
		
		float fAtkFac		= skillData.fAtkFac;
		if (unit.fBonusDmgGunner > 0)
		{
			// At 7 or more Gunner charge, the factor is multiplied and the charge is spent. The
			// Fallen Gunner check below can stack on top: 1.0 × 1.5 × 2 gives 3.0.
			if (unit.GetSkillCharge(CC.SkillKey.eGunner) >= 7)
			{
				fAtkFac *= unit.fBonusDmgGunner;
				unit.UseSkillCharge(CC.SkillKey.eGunner); //용병 게이지 감소
			}
        }

        if (unit.fBonusDmgFallenGunner > 0 &&
            unit.GetSkillCharge(CC.SkillKey.eFallenGunner) >= 3)
        {
            fAtkFac *= unit.fBonusDmgFallenGunner;
            unit.UseSkillCharge(CC.SkillKey.eFallenGunner); //대타락 용병 게이지 감소
        }

		// These changes apply only to the basic attack. Later assignments override earlier ones,
		// so the Fallen Elite target choice wins over the all-enemies and near-enemies settings.
		if (eSkill.Equals(CC.SkillKey.eAttack))
		{
			if (unit.nTargetPlusOnAttack > 0)
				nListCount += unit.nTargetPlusOnAttack;

			if (unit.bEliteHeavyGunner)
				eTarget = CC.TargetFindType.eNearEnemies;

			if (unit.bAttackHitAllEnemiesInRoom)
				eTarget = CC.TargetFindType.eAllEnemies;

			if (unit.bFallenHeavyGunner)
				nRepeat += Random.Range(1,3 + 1);

			if (unit.bFallenEliteHeavyGunner)
				eTarget = unit.CheckBuff(CC.BuffKey.eFocus) ? CC.TargetFindType.eNearEnemies : CC.TargetFindType.eRandomEnemies;
		}

		// Local copies, so the skill overrides below do not change the unit itself.
		bool isNoMiss		= unit.isNoMiss;
		bool isTrueDamage	= unit.isTrueDamage;
		float fExecuteChance = unit.fExecuteChance;
		
		//스킬에 따른 변수 변경

		if (eSkill == CC.SkillKey.eLightAgent)
		{
			isNoMiss = true; //에이전트 피명중
			isTrueDamage = true; //진짜 피해
			fExecuteChance += unit.GetSkillValue01(CC.SkillKey.eLightAgent);
		}
		else if (eSkill == CC.SkillKey.eFallenLightAgent)
		{
			isNoMiss = true;
			isTrueDamage = true;
		}
		else if (eSkill == CC.SkillKey.eBlaster)
		{
			isNoMiss = true;
        }

        // A monster with Focus cannot miss when the global setting allows it.
        if (unit.isMonster && !isNoMiss && GC.bFocusMakeNoMissAttack && unit.CheckBuff(CC.BuffKey.eFocus))
        {
            isNoMiss = true;
        }

		//몬스터의 공격을 단일타겟으로 고정시킨다
		if (!unit.isHero && GC.bMonsterAttackFixToSingleTarget)
		{
			// Multi-target find types collapse to a single enemy for non-hero attackers.
			if (eTarget == CC.TargetFindType.eAllEnemies ||
				eTarget == CC.TargetFindType.eNearEnemies ||
				eTarget == CC.TargetFindType.eDungeonEnemies)
			{
				eTarget = CC.TargetFindType.eEnemy;
			}
		}
		
		Unit		unitTarget		= null;
		double		nDamage			= 0;
		List<Unit>	listTarget		= null;
		bool		bSkillTarget	= false;
		int			nHitCount		= 0;
		bool		bUnitDead		= false;
		// Stays -1 when the attacker has no area.
		long		uRoomUID		= -1;
        
		if (unit.nowArea != null)
			uRoomUID				= unit.nowArea.uAreaUID;

		for (int i = 0; i < nRepeat; i++)
		{
			// Each repeat looks targets up again, so a pass can pick different units than the one
			// before.
			if (forceTarget == null) //강제타겟이 설정되어 있지 않으면
			{
				listSkillAttack.Clear();
				//스킬사용 타겟 찾기.. 여기서 eAttack의 타겟 찾음
				listSkillAttack.AddRange(GetTarget(uRoomUID, unit.isHero, eTarget, nListCount, unit, unit));
				listTarget = listSkillAttack;
			}
			else //강제타겟이 설정되어 있으면..
			{
				listSkillCounter.Clear();
				//카운터 어택 타겟 찾기
				listSkillCounter.AddRange(GetTarget(uRoomUID, unit.isHero, CC.TargetFindType.eVisitor, nListCount, unit, forceTarget));
				listTarget = listSkillCounter;
			}
			
			
			// Blaster also hits every monster in MWRoom, in addition to the found targets.
			if (eSkill == CC.SkillKey.eBlaster)
				listTarget.AddRange(MWRoom.listMonster);
			
			bSkillTarget = IsAreaEnemyTarget(eTarget);
			nDamage = 0;
			//스킬 또는 카운터 어택 타겟 리스트의 길이 만큼 반복
			for (int k = 0; k < listTarget.Count; k++)
			{
				unitTarget = listTarget[k];

				// Illusion only blocks area attacks. It absorbs the whole hit on this target and
				// consumes one stack.
				if (unitTarget.CheckBuff(CC.BuffKey.eIllusion) && bSkillTarget) //유닛 환영 디버프
				{
					unitTarget.ReduceBuff(CC.BuffKey.eIllusion, 1);
					ShowUnitStateText(IllusionMsg, unitTarget.transform.position);
				}
				else
				{
					// Mirror alternates. If the attacker is not yet registered, one Mirror stack
					// is consumed, the hit turns back on the attacker and the attacker is
					// registered. The attacker's next hit then clears the registration and lands
					// normally.
					if (unitTarget.CheckBuff(CC.BuffKey.eMirror) && !unit.bNoAllyAttack) //거울 디버프
					{
						if (unit.CheckMirrorRegist()) //공격자에 대한 거울의 등록여부
						{
							unit.ReduceMirrorRegist(); //공격자에 대한 거울의 카운트를 1 감소시키고 등록
						}
						else
						{
							unitTarget.ReduceBuff(CC.BuffKey.eMirror, 1); //타겟 유닛의 거울 카운트 1 감소
							unitTarget = unit; //거울 타겟 유닛을 공격자로 설정
							unit.AddMirrorRegist(); //공격자에 거울 등록
						}
					}

					if ((!string.IsNullOrEmpty(skillData.strEffect)) && (GC.option.bShowEffect)) 
						ParticleMgr.Play(skillData.strEffect, unitTarget.transform.position); //이펙트 사용

					// nDamageCount is fixed at 1, so each target is hit once per pass.
					for (int j = 0; j < nDamageCount; j++) //리스트 내 [i] 타겟에 대한 데미지 피해 루틴
					{
						// Targets already dead, for example from an earlier pass, are skipped.
						if (unitTarget.isDead)
							continue;
							
						bMiss = false;
						
						if (!isNoMiss) //노미스가 아니라면
						{
							if (unit.CheckBuff(CC.BuffKey.eBlind)) //블라인드 (실명) 걸려있다면
							{
								//블라인드가 있으면 미스, 단 블라인드가 풀릴 확률보다 낮을 경우 미스 실패
								bMiss = true;
								// Blind forces a miss, but a non-hero attacker may still hit with
								// chance fBlindFailChance.
								if ((!unit.isHero) && (GC.fBlindFailChance > 0) && (UnityEngine.Random.Range(0, 1f) < GC.fBlindFailChance))
								{
									bMiss = false;
								}
								
							}

							if ((!bMiss) && (unitTarget.CheckBuff(CC.BuffKey.eEvade))) //타겟에 회피(Evade)가 걸려있다면 미스
							{
								bMiss = true;
								if ((unitTarget.isHero) && (GC.fIgnoreEnemyEvadeChance > 0) && (UnityEngine.Random.Range(0, 1f) < GC.fIgnoreEnemyEvadeChance))
								{
									bMiss = false;
								}
								// An Evade stack is consumed even when a hero ignores the evade.
								unitTarget.ReduceBuff(CC.BuffKey.eEvade, 1);
							}
							
							if ((!bMiss) && 
								(GC.fMonsterAttackMiss > 0) &&
								(unit.isMonster) &&
								(GC.fMonsterAttackMiss > GC.GetRandom(0, 1f)))
							{
								bMiss = true;
							}

							if ((!bMiss) && 
								(unit.isHero) && 
								(unitTarget.isMW) &&
								(GC.fMWEvadeRate > GC.GetRandom(0, 1f)))
							{
								bMiss = true;
							}

							if ((!bMiss) && 
								(unit.isHero) && 
								(unit.CheckBuff(CC.BuffKey.eDaze)) && 
								GC.fDazeMakeMissOnAttack > 0f && 
								GC.GetRandom(0, 1f) < GC.fDazeMakeMissOnAttack)
							{
								bMiss = true;
							}
						}

						if (!bMiss)
						{
							// The dead state is saved before damage, so OnKillUnit fires only when
							// this hit kills the target.
							bUnitDead = unitTarget.isDead;

							nDamage = CalcGiveNTakeDamage(unit, unitTarget, eSkill, bSkillTarget);

							// For example, 100 base damage with a factor of 1.5 gives 150.
							nDamage = nDamage * fAtkFac;

							if (GC.bShieldReflectShock && unitTarget.isMW && unitTarget.CheckBuff(CC.BuffKey.eShield) && unit.isHero)
							{
								// The shock uses the damage after the factor is applied.
								unit.AddBuff(CC.BuffKey.eShock, nDamage);
							}
							
							bool bCritical = unitTarget.SetDamage(nDamage, isTrueDamage, CC.DamageSource.eMonster, unit);

							nHitCount ++;

							OnUnitDamaged(unit, unitTarget, eSkill, nDamage, fExecuteChance, bCritical);


							// The two counter rolls are independent, so both can fire. Each is a
							// full recursive attack by the hero back at this attacker.
							if (!unit.isHero && unitTarget.isHero && GC.fCounterAttackChance > 0 && GC.fCounterAttackChance > GC.GetRandom(0, 1f) && 
								unitTarget.nowArea != null)
							{
								OnSkillAttack(unitTarget, CC.SkillKey.eAttack, unit);
							}

							if (!unit.isHero && unitTarget.isHero && GC.fCounterAttackChance2 > 0 && GC.fCounterAttackChance2 > GC.GetRandom(0, 1f) && 
								unitTarget.nowArea != null)
							{
								OnSkillAttack(unitTarget, CC.SkillKey.eAttack, unit);
							}

							if (GC.option.bShowEffect) 
								ParticleMgr.Play(strHitLine, unitTarget.transform.position);

							// Picks one of four hit sounds. The default case covers any value
							// outside 0 to 3.
							switch(GC.GetRandom(0, 4))
							{
								case 0: PlaySoundOneShot(strRandHit1, 0.15f); break;
								case 1: PlaySoundOneShot(strRandHit2, 0.15f); break;
								case 2: PlaySoundOneShot(strRandHit3, 0.15f); break;
								case 3: PlaySoundOneShot(strRandHit4, 0.15f); break;
								default: PlaySoundOneShot(strRandHit1, 0.15f); break;
							}
							
							if (eSkill.Equals(CC.SkillKey.eWhiteFang) && unitTarget.CheckBuff(CC.BuffKey.eSlow) ) //농아의 화이트 팽
							{
								// White Fang stuns targets that are already slowed.
								unitTarget.AddBuff(CC.BuffKey.eStun, 1);
							}

							if (!bUnitDead && unitTarget.isDead)
							{
								OnKillUnit(unit, unitTarget, eSkill);
							}

							// The skill's own buff is applied after every landed hit, even if the
							// target has just died.
							unitTarget.AddBuff(skillData.eID, unit);
							
							if (unitTarget.isHero)
							{
								if (GC.CheckGoddess(CC.GoddessType.eGoddessReflect) && nDamage > 0)
								{
									// Goddess Reflect returns part of the damage dealt to a hero
									// back to the attacker, after the attacker's own damage
									// reduction.
									unit.SetDamage((double)unit.CalcTakeDamage(nDamage * GC.GetGoddessValue01(CC.GoddessType.eGoddessReflect), CC.SkillKey.eNone), 
										false, CC.DamageSource.eEtc);
								}
							}
						}
						if (bMiss) //미스
						{
							ShowUnitStateText(MissMsg, unitTarget.transform.position);
						}
					}
				}
			}
		}
		
		// nHitCount adds up landed hits over all passes and targets, so 2 passes × 3 hits gives 6
		// Undead stacks.
		if (nHitCount > 0)
		{
			if (eSkill == CC.SkillKey.eEliteNecromancer) //모험12화 엘리트 네크로만서 : 공격당 언데드 생성
			{
				//언데드 증가
				unit.AddBuff(CC.BuffKey.eUndead, (float)nHitCount);
			}
		}
	}
	//------------------------------------------------------------------------------------------------
}
