/*
 * Tracks the time-cube prestige currency. A pending reward builds up through the static
 * AddTimeCubesReward, and DoTimeWarp banks it into the permanent total, resets progress in the
 * other systems, saves and reloads the Arena scene. The banked total feeds the static DPS
 * multiplier. SaveLoad drives ToJson and FromJson, which store both counts as strings.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class NewGamePlus : MonoBehaviour 
{
	public class NewGamePlusEvent : UnityEngine.Events.UnityEvent { }
	
	public SaveLoad saveLoad;
	public Stats stats;

	ObscuredLong totalTimeCubes = 0L;
	ObscuredLong nextTimeCubesReward = 0L;

	/// <summary>
	/// Awake sets this. The static accessors read it, and AddTimeCubesReward needs it to be set;
	/// GetTimeCubeDPSMultiplier falls back to 1 without it.
	/// </summary>
	static NewGamePlus instance;

	public NewGamePlusEvent onTimeCubesRewardChanged = new NewGamePlusEvent();

	void Awake()
	{
		instance = this;
	}

	public long GetTimeCubesReward()
	{
		return nextTimeCubesReward;
	}

	public long GetTotalTimeCubes()
	{
		return totalTimeCubes;
	}

	public static double GetTimeCubeDPSMultiplier()
	{
		if (instance == null)
		{
			return 1;
		}
		// With 25 banked cubes this returns 1 + 2.5 = 3.5.
		return 1 + (long)instance.totalTimeCubes*0.1;	// Each Time Cube gives +10% to DPS
	}

	public static void AddTimeCubesReward(int timeCubeCount)
	{
		instance.nextTimeCubesReward += timeCubeCount;
		instance.onTimeCubesRewardChanged.Invoke();
	}

	public void DoTimeWarp()
	{
		totalTimeCubes += nextTimeCubesReward;
		stats.GetStat("Total Time Cubes").value += nextTimeCubesReward;
		stats.GetStat("Total Time Warps").value++;
		nextTimeCubesReward = 0L;
		Heroes.DoTimeWarp();
		Arena.DoTimeWarp();
		Skills.DoTimeWarp();
		ActiveAbilities.DoTimeWarp();
		GoldBank.DoTimeWarp();
		// Saving before the reload lets the new scene's SaveLoad load the reset state.
		saveLoad.Save();
		Application.LoadLevel("Arena");
	}
	
	public JSONObject ToJson()
	{
		JSONObject jsonObject = new JSONObject();
		jsonObject.AddField("totalTimeCubes", totalTimeCubes.ToString());
		jsonObject.AddField("nextTimeCubesReward", nextTimeCubesReward.ToString());
		return jsonObject;
	}
	
	public void FromJson(JSONObject json)
	{
		long totalTimeCubesValue;
		// A missing or unparsable field leaves the current value in place.
		if (json.HasField("totalTimeCubes") && long.TryParse(json["totalTimeCubes"].str, out totalTimeCubesValue))
		{
			totalTimeCubes = totalTimeCubesValue;
		}
		long nextRewardValue;
		if (json.HasField("nextTimeCubesReward") && long.TryParse(json["nextTimeCubesReward"].str, out nextRewardValue))
		{
			nextTimeCubesReward = nextRewardValue;
		}
	}
}
