using UnityEngine;
using System.Collections.Generic;

public class DataWorld : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Chance is an int while Value is a float. ReduceNormal and Lock default to false when unset.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Key;
        public float Value;
        public int Chance;
        public string Buff;
        public bool ReduceNormal;
        public bool Lock;
    }
}
