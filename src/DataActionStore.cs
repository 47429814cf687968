using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Params mix lower-case and capitalized field names. Unity matches stored data by exact field
/// name, so keep each spelling.
/// </summary>
public class DataActionStore : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    [System.Serializable]
    public class Param
    {
        public string key;
        public string type;
        public int price;
        public int inc;
        public bool Active;
        public bool Sub;
    }
}
