/*
 * Seven races, from eHuman as 0 through eBeast as 6.
 */
using CC;

namespace CC
{
public enum Race
{
    eNone = -1,

    eHuman,
    eNonHuman,
    eUndead,
    eDemon,
    eElemental,
    eArtifact,
    eBeast
}
}
