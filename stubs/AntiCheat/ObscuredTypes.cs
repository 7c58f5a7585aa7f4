// Stands in for Anti-Cheat Toolkit's ObscuredInt/ObscuredFloat/ObscuredBool: plain value holders, no encryption.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	[Serializable]
	public struct ObscuredInt : IEquatable<ObscuredInt>, IFormattable
	{
		private int value;

		private ObscuredInt(int value) { this.value = value; }

		public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
		public static implicit operator int(ObscuredInt value) { return value.value; }

		public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.value + 1); }
		public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt(input.value - 1); }

		public bool Equals(ObscuredInt other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is ObscuredInt o && Equals(o); }
		public override int GetHashCode() { return value.GetHashCode(); }

		public override string ToString() { return value.ToString(); }
		public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
	}

	[Serializable]
	public struct ObscuredFloat : IEquatable<ObscuredFloat>, IFormattable
	{
		private float value;

		private ObscuredFloat(float value) { this.value = value; }

		public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
		public static implicit operator float(ObscuredFloat value) { return value.value; }

		public bool Equals(ObscuredFloat other) { return value.Equals(other.value); }
		public override bool Equals(object obj) { return obj is ObscuredFloat o && Equals(o); }
		public override int GetHashCode() { return value.GetHashCode(); }

		public override string ToString() { return value.ToString(); }
		public string ToString(string format, IFormatProvider provider) { return value.ToString(format, provider); }
	}

	[Serializable]
	public struct ObscuredBool : IEquatable<ObscuredBool>
	{
		private bool value;

		private ObscuredBool(bool value) { this.value = value; }

		public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
		public static implicit operator bool(ObscuredBool value) { return value.value; }

		public bool Equals(ObscuredBool other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is ObscuredBool o && Equals(o); }
		public override int GetHashCode() { return value.GetHashCode(); }

		public override string ToString() { return value.ToString(); }
	}
}
