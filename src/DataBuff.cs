using UnityEngine;
using System.Collections.Generic;

public class DataBuff : ScriptableObject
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
        public string ID;
        public string Replace;
        public float Diminish;
        public bool Buff;
        public bool Dispel;
        public bool Turnbase;
    }
}
