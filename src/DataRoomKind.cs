using UnityEngine;
using System.Collections.Generic;

public class DataRoomKind : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// This is the widest row type. Unity matches every field by exact name, so renaming any of
    /// them, such as Alter or Prison, drops that column from existing assets. Unset bools default
    /// to false.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Key;
        public string Type;
        public string Special;
        public bool Lock;
        public bool ShowDic;
        public bool Inherit;
        public int BatchH;
        public int BatchM;
        public int Exp;
        public float ExpPw;
        public int MaxLevel;
        public float Value1;
        public float Grow1;
        public float Value2;
        public float Grow2;
        public float EnterTimer;
        public float AutoTimer;
        public bool Unique;
        public float Damage;
        public float DmgUp;
        public float BonusFac;
        public string Sound;
        public string Effect;
        public int Grade;
        public string BuffTarget;
        public int MinDifficult;
        public bool Event;
        public string BuffBase;
        public string BuffUpg;
        public string Recipe;
        public bool Prison;
        public bool Alter;
    }
}
