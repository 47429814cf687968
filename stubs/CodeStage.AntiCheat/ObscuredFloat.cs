// Stands in for Anti-Cheat Toolkit's ObscuredFloat: holds the plain value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat
    {
        private float fValue;

        public void RandomizeCryptoKey() { }

        public override string ToString() => fValue.ToString();

        public static implicit operator ObscuredFloat(float value) => new ObscuredFloat { fValue = value };
        public static implicit operator float(ObscuredFloat value) => value.fValue;
    }
}
