using UnityEngine;
using System.Collections.Generic;

public class DataHeroUpgradeCard : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Value and Value2 are separate floats, and Step and Season are ints. Renaming any field,
    /// including String, loses its stored values.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Key;
        public float Value;
        public float Value2;
        public int Bonus;
        public string Buff;
        public string Icon;
        public string User;
        public string Invoke;
        public int Step;
        public string Sprite;
        public bool Active;
        public string Cmd;
        public string String;
        public int Season;
    }
}
