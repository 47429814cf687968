using UnityEngine;
using System.Collections.Generic;

public class DataPower : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// User is an int here, while other tables store User as a string. Keep the type when editing,
    /// because stored values are typed.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string ID;
        public string Type;
        public string Replace;
        public float V1;
        public float V2;
        public float V3;
        public float Dmg;
        public float ATK;
        public float VATK;
        public int MinLv;
        public int Cost;
        public string Sound;
        public string Effect;
        public string Buff;
        public int User;
    }
}
