/*
 * Static test hooks: some change a value only while a key is held, others are empty, and LateCall
 * runs a callback after a delay through a coroutine on SaveManager.obj.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// 코드 테스트 관련 디스패쳐
public class TestDispatcher
{
    // 다회차 시작
    public static void InitRebirth()
    {
        if (Input.GetKey(KeyCode.Alpha1))
        {
            GC.nDay = 10000;
            // With Alpha1 held, day 10000 gives nBossBattle 50 in rush mode and 500 otherwise.
            GC.nBossBattle = pageTitle.obj.eSelectBattleMode == CC.BattleMode.eRush ? GC.nDay / 200 : GC.nDay / 20;
        }
    }

    public static void ReplaceFaithCardPosition()
    {
    }

    public static void UpdateHeroCreateTimer(ref float CurrentTimer)
    {
        // Holding R pushes the timer 100 seconds past the current time.
        if (Input.GetKey(KeyCode.R)) CurrentTimer = Time.time + 100f;
    }

    public static void ManaCost(ref int Cost)
    {
        if (Input.GetKey(KeyCode.Space)) Cost = 0;
    }

    public static void BattleRewardItems(CC.BattleReward reward)
    {
    }

    public static void BattleRewardRelic(List<CC.RelicKey> list)
    {
    }

    public static void HeroUpgradeBunch(List<CC.HeroUpgradeKey> CardTypes)
    {
    }

    public static void CreateRoomComponent(ref CC.RoomComponentKey Key)
    {
    }

    public static void SetRoomComponent(ref float CompValue)
    {
    }

    public static void BeyondUserExpBonus(ref float bonus)
    {
        // 끝없는 도전에서 유저 경험치 획득량 증폭
        bonus = 5000;
    }

    public static void ComeHeroList(List<short> listUnit, List<bool> listBoss)
    {
        Action<short, bool> addUnit = (id, isBoss) =>
        {
            listUnit.Add(id);
            listBoss.Add(isBoss);
        };
    }

    public static Coroutine LateCall(Action callback, float timer)
    {
        return SaveManager.obj.StartCoroutine(DoLateCall(callback, timer));
    }

    /// <summary>
    /// Same as the other overload with the arguments swapped.
    /// </summary>
    public static Coroutine LateCall(float timer, Action callback)
    {
        return SaveManager.obj.StartCoroutine(DoLateCall(callback, timer));
    }

    private static IEnumerator DoLateCall(Action callback, float timer)
    {
        // WaitForSeconds counts scaled time, and the coroutine stops if SaveManager.obj's
        // GameObject is deactivated or destroyed before the callback runs.
        yield return new WaitForSeconds(timer);
        callback();
    }
}
