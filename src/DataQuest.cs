using UnityEngine;
using System.Collections.Generic;

public class DataQuest : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Max is stored as a string, while Difficult is an int.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Type;
        public string Category;
        public int Difficult;
        public string Max;
        public string Reward;
    }
}
