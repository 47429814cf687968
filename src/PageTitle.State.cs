using UnityEngine;
using UnityEngine.UI;

public partial class pageTitle : UIMgr
{
    /// <summary>
    /// Values follow declaration order, so inserting or reordering members shifts every later
    /// value; anything storing these as integers would then read a different state.
    /// </summary>
    public enum State
    {
        eMain,
        eMonSucc,
        eRoomSucc,
        eMonContainer,
        eRoomContainer,
        eDifficult,
        eCharSelect,
        eMonsterBan,
        eBattlePreview,
        eSelectBattleMode,
        eBattleModeList,
        eChallengeBattlePreview,
        eUnlockMonsterBan,
        eRelicBan,        // 유물 밴픽
        eUnlockRelicBan,  // 해금 유물 밴픽
        eRoomBan,         // 방 밴 픽
        eUnlockRoomBan,   // 해금 방 밴 픽
        eUnlockEquipmentBan,// 해금장비
        eUnlockSkillBan,  // 해금기술
        eMWBeyond,        // 무한의 탑 그 이상
        eEventBan,        // 사건 밴픽
        eUnlockEventBan,  // 해금 사건 밴픽
        eSkillBan,        // 기술 밴픽
        eCustomDifficult, // 커스텀 난이도
        eItemBanOption,   // 아이템 밴픽 옵션(랜덤/밴픽)
    };
}
