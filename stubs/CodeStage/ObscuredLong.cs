// Stand-in for the anti-cheat library's ObscuredLong: a long kept XORed with a random per-instance key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes {
	/// <summary>
	/// The plain value is never in a field: only the key and the value XORed with it. A zeroed
	/// struct reads as 0.
	/// </summary>
	public struct ObscuredLong {
		long key;
		long hidden;

		ObscuredLong(long value) {
			key = Random.Shared.NextInt64(1, long.MaxValue);
			hidden = value ^ key;
		}

		long Plain => hidden ^ key;

		public static implicit operator ObscuredLong(long value) => new ObscuredLong(value);
		public static implicit operator long(ObscuredLong value) => value.Plain;

		public override string ToString() => Plain.ToString();
	}
}
