/*
 * Lists event conditions; only eNone is given a value, so every later member numbers itself upward
 * from it.
 */
namespace CC
{
public enum EventTerms
{
	eNone = -1,
	/// <summary>
	/// Implicit numbering starts at 0 here, giving eNeedRelic 2 and eNeedDifficult 34, so inserting
	/// a member shifts every value after it.
	/// </summary>
	eNeedEvent,
	eUnNeedEvent,
	eNeedRelic,
	eUnNeedRelic,
	eNeedRoom,
	eUnNeedRoom,
	eNeedMonster,
	eUnNeedMonster,
	eNeedGold,
	eUnNeedGold,
	eNeedSoul,
	eUnNeedSoul,
	eNeedDays,
	eUnNeedDays,
	eNeedReadBook,
	eUnNeedReadBook,
	eNeedRelicCount,
	eNeedMonsterCount,
	eNeedGoldSlimeTicket,
	eNeedGoldBuyRelic,
	eNeedPrisonerCount,
	eNeedGoldPrisonerBuy5,
	eNeedGoldPrisonerBuy10,
	eUnNeedMonsterRecipe,
	eUnNeedRoomRecipe,
	eUnNeedBook,
	eNeedMonsterNoTorture,
	eNeedPrisoner,
	eUnNeedPrisoner,
	eNeedSoulBuyDream,
	eNeedNoneUpgradeRoom,
	eNeedRoomCount,
	eNeedAlter,
	eNeedPrison,
	eNeedDifficult
}
}
