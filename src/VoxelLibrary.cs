/*
 * Loads every voxel file under Resources at startup, sorts each file's visible blocks into four
 * position arrays by color and totals them as its enemy count. Files whose name begins with an
 * integer before '_' also become the fixed model for that arena index. GetVoxelModelForHP splits
 * an HP value into three counts and picks a model to match.
 */
using UnityEngine;
using System.Collections.Generic;

public class VoxelLibrary : MonoBehaviour {
	
	private VoxelModel[] voxelModels;
	
	private static VoxelLibrary instance;
	
	private Dictionary <int, VoxelModel> bossVoxels = new Dictionary<int, VoxelModel>();
	
	private int minEnemyCount = 3; //lowest enemy count among all the qubicle models
	
	void Awake() {
		instance = this;
		TextAsset[] files = Resources.LoadAll<TextAsset>("Voxels/");
		List<Vector3>[] newBlocks = new List<Vector3>[4];
		newBlocks [0] = new List<Vector3>();
		newBlocks [1] = new List<Vector3>();
		newBlocks [2] = new List<Vector3>();
		newBlocks [3] = new List<Vector3>();		
		
		voxelModels = new VoxelModel[files.Length];
		for(int i=0; i<files.Length; i++){
			newBlocks [0].Clear();
			newBlocks [1].Clear();
			newBlocks [2].Clear();
			newBlocks [3].Clear();

			VoxelModel vm = new VoxelModel();
			QubicleModel qbm = new QubicleModel(files[i].bytes);
			foreach(QubicleModel.Matrix matrix in qbm.matrixList){
				vm.size = matrix.size;
				foreach(QubicleModel.Block b in matrix.blocks){
					if(b.color.a == 0) continue;
					// Colors must match exactly; any other opaque color is logged and dropped from
					// the model.
					if(b.color == Color.red)
						newBlocks [0].Add(b.pos);
					else if(b.color == Color.white)
						newBlocks [1].Add(b.pos);
					else if(b.color == Color.black)
						newBlocks [2].Add(b.pos);
					else if(b.color == Color.blue)
						newBlocks [3].Add(b.pos);
					else
						Debug.LogWarning("Incorrect Block color:" + b.color + "   in file: " + files [i].name);
				}
			}
			vm.blocks = new Vector3[4][];
			vm.blocks [0] = newBlocks [0].ToArray ();
			vm.blocks [1] = newBlocks [1].ToArray ();
			vm.blocks [2] = newBlocks [2].ToArray ();
			vm.blocks [3] = newBlocks [3].ToArray ();
			vm.enemyCount = vm.blocks [0].Length + vm.blocks [1].Length + vm.blocks [2].Length + vm.blocks [3].Length;
			minEnemyCount = Mathf.Min (minEnemyCount, vm.enemyCount);
			voxelModels[i] = vm;
			
			string[] nameSplit = files[i].name.Split('_');
			int arenaIndex = 0;
			if(int.TryParse(nameSplit[0], out arenaIndex)){
				bossVoxels.Add(arenaIndex, vm);
			}
		}
	}
	
	public static int[] lastEnemiesRequired = new int[3];
	/// <summary>
	/// Expects enemiesRequired to hold zeros on entry, since it only adds to indices 1 and 2; minHP
	/// becomes 10^multiplier, the HP of one unit of index 0.
	/// </summary>
	public static VoxelModel GetVoxelModelForHP(double hp, int[] enemiesRequired, ref double minHP, int min, int max, int arenaIndex){		
		double averageEnemyHP = 670.0 * (max / 40.0);
		double testTarget = hp / averageEnemyHP;
		int multiplier = (int)System.Math.Floor(System.Math.Log10(testTarget));
		multiplier = Mathf.Max(multiplier, 1);
		// Example with max 40 and hp 200000: 200000/670 has log10 2.47, so multiplier 2;
		// 200000/100 = 2000 exceeds 1000, so multiplier 3, minHP 1000 and index 0 starts at 200.
		if(hp / System.Math.Pow(10, multiplier) > 1000 * (max / 40.0)){
			multiplier++;
		}
		minHP = System.Math.Pow(10, multiplier);
		enemiesRequired[0] = (int)System.Math.Floor(hp / System.Math.Pow(10, multiplier));
		
		// Folds ten of index 0 into one of index 1 until index 0 is at most max/2, and ten of
		// index 1 into one of index 2 past that same limit; in the example, 200 becomes 20 and 18,
		// sum 38.
		while(enemiesRequired[0] > max/2){
			enemiesRequired[0] -= 10;
			enemiesRequired[1]++;
			if(enemiesRequired[1] > max / 2){
				enemiesRequired[1] -= 10;
				enemiesRequired[2]++;
			}
		}
		int sum = enemiesRequired[2] + enemiesRequired[1] + enemiesRequired[0];
		// Then pulls the total toward min..max by trading one index-1 unit for ten index-0 units,
		// or back.
		while(sum < min  && enemiesRequired[1] > 0){
			enemiesRequired[1]--;
			enemiesRequired[0] += 10;
			sum = enemiesRequired[2] + enemiesRequired[1] + enemiesRequired[0];
		}		
		while(sum > max  && enemiesRequired[0] >= 10){
			enemiesRequired[0] -= 10;
			enemiesRequired[1]++;
			sum = enemiesRequired[2] + enemiesRequired[1] + enemiesRequired[0];
		}
		
		//testing
		lastEnemiesRequired [0] = enemiesRequired [0];
		lastEnemiesRequired [1] = enemiesRequired [1];
		lastEnemiesRequired [2] = enemiesRequired [2];
		
		sum = enemiesRequired [2] + enemiesRequired [1] + enemiesRequired [0];
		int allowedMax = sum + 10;

		// A boss model for the arena wins regardless of the counts and leaves
		// Arena.availableEnemies unchanged.
		if(instance.bossVoxels.ContainsKey(arenaIndex)){
			return instance.bossVoxels[arenaIndex];
		}

		List<VoxelModel> choices = new List<VoxelModel>();
		//Don't go over max
		foreach(VoxelModel vm in instance.voxelModels){
			// Accepts models with between sum and sum+10 enemies, 38 to 48 in the example; returns
			// null when none fit.
			if(vm.enemyCount >= sum && vm.enemyCount <= allowedMax){
				choices.Add(vm);
			}
		}
		Arena.availableEnemies = choices.Count;
		if(choices.Count == 0){
			return null;
		}
		return choices[Random.Range(0, choices.Count)];
	}
	
	public class VoxelModel {
		public QubicleModel qubicleModel;
		public int enemyCount;
		public Vector3 size;
		public Vector3[][] blocks;
	}
}
