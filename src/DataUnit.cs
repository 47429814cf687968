using UnityEngine;
using System.Collections.Generic;

public class DataUnit : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Base and grow stats are floats, while Grade, ShowGrade and Mental are ints. Grade and
    /// ShowGrade are separate fields, so changing one never updates the other.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public int Idx;
        public bool Lock;
        public bool ShowDic;
        public bool Inherit;
        public bool BeEquip;
        public bool Hero;
        public int MinDifficult;
        public string UnitType;
        public string Type;
        public string Race;
        public int Grade;
        public int ShowGrade;
        public int Mental;
        public float HPBase;
        public float HPGrow;
        public float AtkBase;
        public float AtkGrow;
        public float DefBase;
        public float DefGrow;
        public bool Event;
        public string Controller;
        public string Sprite;
        public string StartSkill;
        public string Recipe;
    }
}
