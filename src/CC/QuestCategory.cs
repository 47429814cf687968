/*
 * Three quest categories numbered 0 to 2, with eNone at -1.
 */
using CC;

namespace CC
{
public enum QuestCategory
{
    eNone = -1,
    eTutorial,
    eMission,
    eAchievement,
}
}
