using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unity stores each public field under its exact name. Renaming a field such as PreRead or MaxRead
/// leaves existing assets without its values.
/// </summary>
public class DataBook : ScriptableObject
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
        public int Idx;
        public string Key;
        public float V1;
        public string Buff;
        public int Clear;
        public bool Lock;
        public int MaxRead;
        public int Garde;
        public int Volume;
        public string PreRead;
        public string NameKey;
        public string DescKey;
    }
}
