using UnityEngine;
using System.Collections.Generic;

public class DataMawang : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [System.Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    /// <summary>
    /// The skin fields and BeyondTS are all strings, and only MonID is numeric. None of them is
    /// checked against other tables here.
    /// </summary>
    [System.Serializable]
    public class Param
    {
        public string Idx;
        public string DefSkin;
        public string AvbSkin;
        public string PreviewSkin;
        public int MonID;
        public string Power;
        public string SaleSkin;
        public string NoneSaleSkin;
        public string BeyondTS;
    }
}
