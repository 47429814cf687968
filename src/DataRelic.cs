using UnityEngine;
using System.Collections.Generic;

public class DataRelic : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Value01 and Value02 each sit beside V1LV and V2LV. All four are independent floats that
    /// default to 0.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Key;
        public float Value01;
        public float V1LV;
        public float Value02;
        public float V2LV;
        public string Special;
        public int Grade;
        public bool Repeat;
        public bool Lock;
        public bool ShowDic;
        public bool Loop;
        public bool Event;
    }
}
