// Stands in for Anti-Cheat Toolkit's ObscuredLong: holds the plain value.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredLong
    {
        private long uValue;

        public void RandomizeCryptoKey() { }

        public override string ToString() => uValue.ToString();
        public string ToString(string format) => uValue.ToString(format);

        public static implicit operator ObscuredLong(long value) => new ObscuredLong { uValue = value };
        public static implicit operator long(ObscuredLong value) => value.uValue;
    }
}
