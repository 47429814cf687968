using UnityEngine;
using System.Collections.Generic;

public class DataEquipment : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// HP, Attack and Defence are floats, while Grade and Origin are ints. Lock, ShowDic and Event
    /// default to false when unset.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public int Id;
        public bool Lock;
        public bool ShowDic;
        public int Origin;
        public float HP;
        public float Attack;
        public bool Event;
        public float Defence;
        public string Icon;
        public int Grade;
        public string Skill;
    }
}
