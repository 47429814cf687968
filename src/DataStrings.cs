using UnityEngine;
using System.Collections.Generic;

public class DataStrings : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Each row keys five text columns by ID. No column is filled from another when it is empty.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string ID;
        public string Kor;
        public string Jpn;
        public string Eng;
        public string zhCN;
        public string zhTW;
    }
}
