// Stands in for Anti-Cheat Toolkit's ObscuredString: holds the plain string.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public sealed class ObscuredString
    {
        private string strValue;

        public override string ToString() => strValue;
        public override bool Equals(object obj) => obj is ObscuredString other && strValue == other.strValue;
        public override int GetHashCode() => strValue.GetHashCode();

        public static implicit operator ObscuredString(string value) => value == null ? null : new ObscuredString { strValue = value };
        public static implicit operator string(ObscuredString value) => value?.strValue;
    }
}
