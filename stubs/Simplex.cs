// Stand-in for the Simplex noise helper: 3D simplex noise, scaled to 0..1.
using System;

public static class Simplex {
	const float skewFactor = 1f / 3f;	// skews (x, y, z) onto the grid of cubes
	const float unskewFactor = 1f / 6f;	// unskews back

	/// <summary>The 12 edge midpoints of a cube.</summary>
	static readonly int[,] gradients = {
		{1, 1, 0}, {-1, 1, 0}, {1, -1, 0}, {-1, -1, 0},
		{1, 0, 1}, {-1, 0, 1}, {1, 0, -1}, {-1, 0, -1},
		{0, 1, 1}, {0, -1, 1}, {0, 1, -1}, {0, -1, -1},
	};

	/// <summary>0..255 in a fixed shuffled order, twice over so lookups need no wrapping.</summary>
	static readonly int[] perm = MakePermutation();

	static int[] MakePermutation() {
		var p = new int[256];
		for (int i = 0; i < 256; i++) {
			p[i] = i;
		}
		uint state = 0x9E3779B9;	// a fixed xorshift: the same table on every run
		for (int i = 255; i > 0; i--) {
			state ^= state << 13;
			state ^= state >> 17;
			state ^= state << 5;
			int j = (int)(state % (uint)(i + 1));
			(p[i], p[j]) = (p[j], p[i]);
		}
		var doubled = new int[512];
		for (int i = 0; i < 512; i++) {
			doubled[i] = p[i & 255];
		}
		return doubled;
	}

	/// <summary>Smooth noise in 0..1 (0.5 on average).</summary>
	public static float Noise(float x, float y, float z) {
		// The cube the point falls in, after skewing.
		float skew = (x + y + z) * skewFactor;
		int i = (int)Math.Floor(x + skew);
		int j = (int)Math.Floor(y + skew);
		int k = (int)Math.Floor(z + skew);
		float unskew = (i + j + k) * unskewFactor;
		float x0 = x - (i - unskew);
		float y0 = y - (j - unskew);
		float z0 = z - (k - unskew);

		// Which of the cube's six simplices: step along the largest offset first.
		int i1, j1, k1, i2, j2, k2;
		if (x0 >= y0) {
			if (y0 >= z0) { i1 = 1; j1 = 0; k1 = 0; i2 = 1; j2 = 1; k2 = 0; }
			else if (x0 >= z0) { i1 = 1; j1 = 0; k1 = 0; i2 = 1; j2 = 0; k2 = 1; }
			else { i1 = 0; j1 = 0; k1 = 1; i2 = 1; j2 = 0; k2 = 1; }
		}
		else {
			if (y0 < z0) { i1 = 0; j1 = 0; k1 = 1; i2 = 0; j2 = 1; k2 = 1; }
			else if (x0 < z0) { i1 = 0; j1 = 1; k1 = 0; i2 = 0; j2 = 1; k2 = 1; }
			else { i1 = 0; j1 = 1; k1 = 0; i2 = 1; j2 = 1; k2 = 0; }
		}

		int ii = i & 255, jj = j & 255, kk = k & 255;
		float sum = Corner(x0, y0, z0, perm[ii + perm[jj + perm[kk]]])
			+ Corner(x0 - i1 + unskewFactor, y0 - j1 + unskewFactor, z0 - k1 + unskewFactor, perm[ii + i1 + perm[jj + j1 + perm[kk + k1]]])
			+ Corner(x0 - i2 + 2 * unskewFactor, y0 - j2 + 2 * unskewFactor, z0 - k2 + 2 * unskewFactor, perm[ii + i2 + perm[jj + j2 + perm[kk + k2]]])
			+ Corner(x0 - 1 + 3 * unskewFactor, y0 - 1 + 3 * unskewFactor, z0 - 1 + 3 * unskewFactor, perm[ii + 1 + perm[jj + 1 + perm[kk + 1]]]);
		// 32 brings the sum to about -1..1; then to 0..1.
		float value = (32 * sum + 1) * 0.5f;
		return Math.Clamp(value, 0f, 1f);
	}

	/// <summary>One corner's share: its gradient dotted with the offset, fading out by distance.</summary>
	static float Corner(float x, float y, float z, int hash) {
		float t = 0.6f - x * x - y * y - z * z;
		if (t < 0) {
			return 0;
		}
		int g = hash % 12;
		t *= t;
		return t * t * (gradients[g, 0] * x + gradients[g, 1] * y + gradients[g, 2] * z);
	}
}
