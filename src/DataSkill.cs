using UnityEngine;
using System.Collections.Generic;

public class DataSkill : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Buff references such as BuffID, StartBuffID, ImmuneBuff and RemoveBuff are strings. BLvFac
    /// and SBLvFac are strings too, unlike the float V1LvFac, so keep these types when editing.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Index;
        public string User;
        public string Type;
        public string Target;
        public bool Learn;
        public bool LearnHero;
        public float VATK;
        public float Value01;
        public float Value02;
        public float Damage;
        public float Heal;
        public float AtkFac;
        public float V1LvFac;
        public int Repeat;
        public int Grade;
        public int Charge;
        public bool Lock;
        public string Sound;
        public string Effect;
        public string BuffID;
        public string BLvFac;
        public string StartBuffID;
        public string SBLvFac;
        public string ImmuneBuff;
        public string RemoveBuff;
    }
}
