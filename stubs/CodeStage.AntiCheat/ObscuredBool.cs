// Stands in for Anti-Cheat Toolkit's ObscuredBool: holds the plain value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool
    {
        private bool bValue;

        public override string ToString() => bValue.ToString();

        public static implicit operator ObscuredBool(bool value) => new ObscuredBool { bValue = value };
        public static implicit operator bool(ObscuredBool value) => value.bValue;
    }
}
