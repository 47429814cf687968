using UnityEngine;
using System.Collections.Generic;

public class DataChallengeBattle : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Each reward tier pairs a string with an int count. A tier left unset has a count of 0.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Key;
        public string Difficult;
        public string RewardEasy;
        public int RewardEasyCnt;
        public string RewardNormal;
        public int RewardNormalCnt;
        public string RewardHard;
        public int RewardHardCnt;
        public string RewardLegend;
        public int RewardLegendCnt;
    }
}
