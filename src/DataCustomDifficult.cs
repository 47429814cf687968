using UnityEngine;
using System.Collections.Generic;

public class DataCustomDifficult : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Base, grow, multiple and reward values are double, unlike the float values in other tables.
    /// Assigning them to float needs a cast.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string idx;
        public double Base1;
        public double Grow1;
        public double Multiple1;
        public double Base2;
        public double Grow2;
        public double Multiple2;
        public int MaxLv;
        public double RewardBase;
        public double RewardGrow;
    }
}
