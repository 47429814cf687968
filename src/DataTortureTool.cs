using UnityEngine;
using System.Collections.Generic;

public class DataTortureTool : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Basic is a flag, Day an int and Value a float. No ranges are enforced here.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Key;
        public bool Basic;
        public int Day;
        public float Value;
    }
}
