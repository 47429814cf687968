using UnityEngine;
using System.Collections.Generic;

public class DataBossBattle : ScriptableObject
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
        public int Cnt;
        public int Boss;
        public int Score;
        public string Hero;
        public string GoddessKeys;
    }
}
