// Stands in for Anti-Cheat Toolkit's ObscuredDouble: holds the plain value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredDouble
    {
        private double dValue;

        public void RandomizeCryptoKey() { }

        public override string ToString() => dValue.ToString();
        public string ToString(string format) => dValue.ToString(format);

        public static implicit operator ObscuredDouble(double value) => new ObscuredDouble { dValue = value };
        public static implicit operator double(ObscuredDouble value) => value.dValue;
    }
}
