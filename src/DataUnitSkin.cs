using UnityEngine;
using System.Collections.Generic;

public class DataUnitSkin : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// UnitIdx is stored as an int. This class never checks that a unit with that index exists.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Key;
        public string Type;
        public string Controller;
        public string Sprite;
        public int UnitIdx;
        public bool Challenge;
        public bool Appearance;
    }
}
