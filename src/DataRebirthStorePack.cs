using UnityEngine;
using System.Collections.Generic;

public class DataRebirthStorePack : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Cost and Refund are independent ints. Nothing here keeps Refund at or below Cost.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Key;
        public bool Lock;
        public int NeedOpen;
        public int Cost;
        public int Refund;
        public bool New;
        public string Category;
        public string Detail;
        public string DetailCount;
    }
}
