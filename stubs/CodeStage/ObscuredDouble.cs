// Stand-in for the anti-cheat library's ObscuredDouble: a double's bits kept XORed with a random per-instance key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes {
	/// <summary>
	/// The plain value is never in a field: only the key and the value's 64 bits XORed with it. A
	/// zeroed struct reads as 0.0. ToString gives the plain double's text, as double.ToString does.
	/// </summary>
	public struct ObscuredDouble {
		long key;
		long hidden;

		ObscuredDouble(double value) {
			key = Random.Shared.NextInt64(1, long.MaxValue);
			hidden = BitConverter.DoubleToInt64Bits(value) ^ key;
		}

		double Plain => BitConverter.Int64BitsToDouble(hidden ^ key);

		public static implicit operator ObscuredDouble(double value) => new ObscuredDouble(value);
		public static implicit operator double(ObscuredDouble value) => value.Plain;

		public string ToString(string format, IFormatProvider provider) => Plain.ToString(format, provider);
	}
}
