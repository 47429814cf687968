using UnityEngine;
using System.Collections.Generic;

public class DataRebirthStore : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Value is a float and StrValue is a string. A row can carry both, and the reader decides
    /// which one applies.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Key;
        public string Category;
        public string SubCategory;
        public int Max;
        public int Rate;
        public float Value;
        public string StrValue;
        public string StrtName;
        public string StrDesc;
        public string Icon;
    }
}
