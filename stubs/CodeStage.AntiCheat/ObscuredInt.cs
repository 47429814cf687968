// Stands in for Anti-Cheat Toolkit's ObscuredInt: holds the plain value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        private int nValue;

        public void RandomizeCryptoKey() { }

        public override string ToString() => nValue.ToString();
        public string ToString(string format) => nValue.ToString(format);

        public static implicit operator ObscuredInt(int value) => new ObscuredInt { nValue = value };
        public static implicit operator int(ObscuredInt value) => value.nValue;
    }
}
