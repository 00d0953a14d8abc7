// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt/ObscuredDouble as plain
// value types with the operators and conversions the code uses; the in-memory hiding is left out.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private int m_value;

        private ObscuredInt(int value) { m_value = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.m_value; }

        public static ObscuredInt operator +(ObscuredInt a, ObscuredInt b) { return a.m_value + b.m_value; }
        public static ObscuredInt operator -(ObscuredInt a, ObscuredInt b) { return a.m_value - b.m_value; }
        public static ObscuredInt operator ++(ObscuredInt a) { return a.m_value + 1; }
        public static ObscuredInt operator --(ObscuredInt a) { return a.m_value - 1; }

        public bool Equals(ObscuredInt other) { return m_value == other.m_value; }
        public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
        public override int GetHashCode() { return m_value.GetHashCode(); }
        public override string ToString() { return m_value.ToString(); }
    }

    public struct ObscuredDouble : IEquatable<ObscuredDouble>
    {
        private double m_value;

        private ObscuredDouble(double value) { m_value = value; }

        public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble(value); }
        public static implicit operator double(ObscuredDouble value) { return value.m_value; }

        public static ObscuredDouble operator +(ObscuredDouble a, ObscuredDouble b) { return a.m_value + b.m_value; }
        public static ObscuredDouble operator -(ObscuredDouble a, ObscuredDouble b) { return a.m_value - b.m_value; }
        public static ObscuredDouble operator ++(ObscuredDouble a) { return a.m_value + 1; }
        public static ObscuredDouble operator --(ObscuredDouble a) { return a.m_value - 1; }
        public static bool operator <(ObscuredDouble a, ObscuredDouble b) { return a.m_value < b.m_value; }
        public static bool operator >(ObscuredDouble a, ObscuredDouble b) { return a.m_value > b.m_value; }
        public static bool operator <=(ObscuredDouble a, ObscuredDouble b) { return a.m_value <= b.m_value; }
        public static bool operator >=(ObscuredDouble a, ObscuredDouble b) { return a.m_value >= b.m_value; }

        public bool Equals(ObscuredDouble other) { return m_value.Equals(other.m_value); }
        public override bool Equals(object obj) { return obj is ObscuredDouble && Equals((ObscuredDouble)obj); }
        public override int GetHashCode() { return m_value.GetHashCode(); }
        public override string ToString() { return m_value.ToString(); }
    }
}
