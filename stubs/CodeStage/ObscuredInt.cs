// Stand-in for the anti-cheat library's ObscuredInt: an int kept XORed with a random per-instance key.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes {
	/// <summary>
	/// The plain value is never in a field: only the key and the value XORed with it. A zeroed
	/// struct (key 0, hidden 0) reads as 0.
	/// </summary>
	public struct ObscuredInt {
		int key;
		int hidden;

		ObscuredInt(int value) {
			key = Random.Shared.Next(1, int.MaxValue);
			hidden = value ^ key;
		}

		int Plain => hidden ^ key;

		public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
		public static implicit operator int(ObscuredInt value) => value.Plain;
		public static ObscuredInt operator ++(ObscuredInt value) => new ObscuredInt(value.Plain + 1);

		public string ToString(string format) => Plain.ToString(format);
	}
}
