/*
 * Keeps the game's named counters, created lazily in a fixed list and looked up by key with a
 * linear search. Each Stat raises onStatChanged only when its value really changes. The whole set
 * is saved as key-to-string pairs.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.Events;

public class Stats : MonoBehaviour
{
	public class Stat	
	{
		public class StatEvent : UnityEvent<Stat> { }
		
		public string key;
		public string name;
		double _value;
		
		public StatEvent onStatChanged = new StatEvent();
		
		public Stat(string key, string displayName) 
		{
			this.key = key;
			this.name = displayName;
		}
		
		public double value 
		{
			get
			{
				return _value;
			}
			set
			{
				if (_value != value) 
				{
					_value = value;
					onStatChanged.Invoke(this);
				}
			}
		}
	}
	
	private Stat[] _stats;
	/// <summary>
	/// The list is built on first use, whichever method runs first.
	/// </summary>
	private Stat[] stats 
	{
		get
		{
			if (_stats == null)
			{
				_stats = new Stat[]
				{
					new Stat("Total Time Warps", "Total Time Warps"),
					new Stat("Total Time Cubes", "Total Time Cubes"),
					new Stat("Max Arena", "Highest Arena Reached"),
					new Stat("Total Gold", "Total Gold Collected"),
					new Stat("Hoard Gold", "Max Gold Hoarded"),
					new Stat("Total Clicks", "Total Click Pistol Shots"),
					new Stat("Total Critical Strikes", "Total Critical Strikes"),
					new Stat("Total Kills", "Total Blocks Destroyed"),
					new Stat("Total Red Kills", "Total Red Blocks Destroyed"),
					new Stat("Total White Kills", "Total White Blocks Destroyed"),
					new Stat("Total Gold Kills", "Total Gold Blocks Destroyed"),
					new Stat("Total Rainbow Kills", "Total Rainbow Blocks Destroyed"),
					new Stat("Total Rainbow Ball Kills", "Total Rainbow Balls Destroyed"),
					new Stat("Total Promotions", "Total Team Promotions"),
					new Stat("Total Upgrades", "Total Team Upgrades"),
					new Stat("Total Dimension Shifts", "Total Dimension Shifts"),
					new Stat("Max Team DPS", "Max Team DPS"),
				};
			}
			return _stats;
		}
	}
	
	/// <summary>
	/// Sets the first stat with a matching key; an unknown key is ignored.
	/// </summary>
	public void SetStat(string statKey, double value)
	{
		foreach (Stat stat in stats)
		{
			if (stat.key == statKey)
			{
				stat.value = value;
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns null for an unknown key, so callers that read .value on the result need a listed
	/// key.
	/// </summary>
	public Stat GetStat(string statKey)
	{
		foreach (Stat stat in stats)
		{
			if (stat.key == statKey)
			{
				return stat;
			}
		}
		return null;
	}

	public Stat[] GetStats()
	{
		return stats;
	}
	
	public JSONObject ToJson()
	{
		JSONObject json = new JSONObject();
		// The round-trip "R" format keeps enough digits for each double to parse back exactly.
		foreach (Stat stat in stats)
		{
			// Values are written as strings in the invariant culture, as GoldBank writes its gold.
			json.AddField(stat.key, stat.value.ToString("R", CultureInfo.InvariantCulture));
		}
		return json;
	}
	
	public void FromJson(JSONObject json)
	{
		foreach (Stat stat in stats)
		{
			if (json.HasField(stat.key))
			{
				// Commas become dots first, so a value written with a comma decimal separator
				// still parses. Keys absent from the save keep their current value.
				stat.value = double.Parse(json[stat.key].str.Replace(',', '.'), CultureInfo.InvariantCulture);
			}
		}
	}
}
