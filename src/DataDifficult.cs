using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This asset only holds data. Nothing here sorts rows or checks that Level values are unique.
/// </summary>
public class DataDifficult : ScriptableObject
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
        public string DiffType;
        public int Level;
        public float Value;
        public float Exp;
        public bool Last;
    }
}
