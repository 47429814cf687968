using UnityEngine;
using System.Collections.Generic;

public class DataTortureEffect : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// HeroID is an int key, and the six result strings are independent. Nothing here checks HeroID
    /// for duplicates.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public int HeroID;
        public string Bad;
        public string Best;
        public string Fail;
        public string Immune;
        public string Nice;
        public string Normal;
    }
}
