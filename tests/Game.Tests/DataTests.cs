using CC;
using Xunit;

public class DataTests
{
    [Fact]
    public void TheSheetAssetsLoadIntoTheTablesTheJobsLookUp()
    {
        // Constructing a GameRun is what loads the sheet data, so every BData lookup below depends
        // on this line.
        new GameRun();
        Assert.True(BData.bLoaded);
        Assert.Equal("Tap to start", BData.GetStrings("UI0036"));
        Assert.Equal(SkillKey.eSlime, BData.GetUnit(2).listStartSkill[0]);
        Assert.Equal(2, BData.GetSkill(SkillKey.eSlime).nGrade);
        Assert.True(BData.IsBuff(BuffKey.eAttack));
        Assert.Equal(RoomType.eFight, BData.GetRoom(RoomKey.eDarkRoad).eRoomType);
        Assert.Equal(1, BData.GetRelic(RelicKey.eWetPurse).byGrade);
        Assert.Equal(EventKey.eMonsterGateUse, BData.GetEvent(EventKey.eMonsterGate).arrSubDist01[0]);
        Assert.Equal(new[] { 10, 10, 20, 30 }, BData.GetQuest(QuestType.eSurvivalDays).listReward);
        Assert.Equal(DifficultType.eHard, BData.GetDifficultData(1).eType);
        Assert.Equal(10, BData.GetWorld(WorldKey.eSaleGold).nChance);
    }

    [Fact]
    public void ASamuraisCritAndAnElitesExecutionAreChancesNotCertainDeath()
    {
        new GameRun();
        // fValue02 is read as a probability here. The 0.5 ceiling keeps a crit or an execution a
        // chance, and the 0.01 floor keeps it possible.
        Assert.InRange(BData.GetSkill(SkillKey.eSamurai).fValue02, 0.01f, 0.5f);
        Assert.InRange(BData.GetSkill(SkillKey.eEliteJudicator).fValue02, 0.01f, 0.5f);
    }
}
