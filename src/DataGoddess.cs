using UnityEngine;
using System.Collections.Generic;

public class DataGoddess : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Fix, base and grow values are stored side by side. Which one applies is decided by the
    /// reading code.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Type;
        public bool Repeat;
        public float FixValue;
        public float BaseValue;
        public float GrowValue;
    }
}
