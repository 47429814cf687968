using UnityEngine;
using System.Collections.Generic;

public class DataEvent : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// Keep every field's exact spelling, SubDIst01 and Defalut included. Unity matches stored
    /// values by field name, and a renamed field loses its data in existing assets.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Key;
        public string StartEvent;
        public bool Lock;
        public bool Defalut;
        public bool Repeat;
        public string Dist01;
        public string Dist02;
        public string Dist03;
        public string Cmd01;
        public string Cmd02;
        public string Cmd03;
        public string SubDIst01;
        public string CmdTerms01;
        public string SubDist02;
        public string CmdTerms02;
        public string SubDist03;
        public string CmdTerms03;
        public string Terms;
        public string Sprite;
    }
}
