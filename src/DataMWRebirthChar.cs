using UnityEngine;
using System.Collections.Generic;

public class DataMWRebirthChar : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Value and V2 are two separate floats per row. Nothing here ties V2 to Value or Lv.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Index;
        public string Mawang;
        public int Lv;
        public float Value;
        public float V2;
    }
}
