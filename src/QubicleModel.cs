using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Reads a model in the Qubicle binary format: a header of six little-endian uint32 (version,
/// colour format 0 RGBA or 1 BGRA, z-axis orientation, compressed, visibility-mask encoded, matrix
/// count), then each matrix: name, size, position, and its voxels with z outermost, then y, then
/// x. The z-axis orientation is not applied.
/// </summary>
public class QubicleModel {
	const uint CODEFLAG = 2;
	const uint NEXTSLICEFLAG = 6;

	/// <summary>
	/// One voxel: pos is its cell in the matrix; color has alpha 0 when empty and 1 when filled.
	/// </summary>
	public class Block {
		public Vector3 pos;
		public Color color;
	}

	public class Matrix {
		public Vector3 size;
		public List<Block> blocks = new List<Block>();
	}

	public List<Matrix> matrixList = new List<Matrix>();

	public QubicleModel(byte[] data) {
		using (BinaryReader reader = new BinaryReader(new MemoryStream(data))) {
			reader.ReadUInt32();	// version
			bool bgra = reader.ReadUInt32() == 1;
			reader.ReadUInt32();	// z-axis orientation
			bool compressed = reader.ReadUInt32() != 0;
			reader.ReadUInt32();	// visibility-mask encoded: the fourth byte is 0 for empty either way
			uint matrixCount = reader.ReadUInt32();

			for (uint m = 0; m < matrixCount; m++) {
				matrixList.Add(ReadMatrix(reader, bgra, compressed));
			}
		}
	}

	Matrix ReadMatrix(BinaryReader reader, bool bgra, bool compressed) {
		Matrix matrix = new Matrix();
		reader.ReadBytes(reader.ReadByte());	// name
		int sx = (int)reader.ReadUInt32();
		int sy = (int)reader.ReadUInt32();
		int sz = (int)reader.ReadUInt32();
		reader.ReadInt32();	// position x, y, z
		reader.ReadInt32();
		reader.ReadInt32();
		matrix.size = new Vector3(sx, sy, sz);

		for (int z = 0; z < sz; z++) {
			if (!compressed) {
				for (int i = 0; i < sx * sy; i++) {
					AddBlock(matrix, i, z, reader.ReadUInt32(), bgra);
				}
				continue;
			}
			// Run-length slice: CODEFLAG, count, colour repeats a colour; NEXTSLICEFLAG ends it.
			int index = 0;
			while (true) {
				uint value = reader.ReadUInt32();
				if (value == NEXTSLICEFLAG) {
					break;
				}
				uint count = 1;
				if (value == CODEFLAG) {
					count = reader.ReadUInt32();
					value = reader.ReadUInt32();
				}
				for (uint j = 0; j < count; j++) {
					AddBlock(matrix, index++, z, value, bgra);
				}
			}
		}
		return matrix;
	}

	/// <summary>
	/// index is x + y * size.x within slice z.
	/// </summary>
	void AddBlock(Matrix matrix, int index, int z, uint value, bool bgra) {
		int sx = (int)matrix.size.x;
		float first = (value & 0xff) / 255f;
		float second = ((value >> 8) & 0xff) / 255f;
		float third = ((value >> 16) & 0xff) / 255f;
		float alpha = (value >> 24) == 0 ? 0 : 1;

		Block block = new Block();
		block.pos = new Vector3(index % sx, index / sx, z);
		block.color = bgra ? new Color(third, second, first, alpha) : new Color(first, second, third, alpha);
		matrix.blocks.Add(block);
	}
}
