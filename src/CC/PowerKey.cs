/*
 * Lists 36 power keys after eNone at -1, numbered 0 to 35 in declaration order, so eWhip is 0,
 * eObey is 21 and eGaze is 35. Reordering them renumbers every later member.
 */
using CC;

namespace CC
{
public enum PowerKey
{
    eNone = -1,

    eWhip,
    eCharm,
    eLove,
    eBite,
    eBatswarm,
    eBloodlord,
    eSplit,
    eShout,
    eRagebomb,
    eDarkbolt,
    eScream,
    eLifedeath,
    eIgnite,
    eBurning,
    eLivingbomb,
    eDrain,
    eNature,
    ePurify,
    eFrostbolt,
    eCrushingwave,
    eTidalwave,
    eObey,
    eBloodflow,
    eEncourage,
    eDecay,
    eCombust,
    eHarvest,
    eSpindrift,
    eThunderbolt,
    eBlindingFlash,
    eElectricCharge,
    eThunderBranding,
    eVenomFang,
    eInfect,
    eSnakeTrap,
    eGaze
}
}
