/*
 * Persists the whole game as one encrypted JSON string in PlayerPrefs. Save gathers each system's
 * ToJson under its own key. Load, run from Awake, decrypts the string and hands each present
 * section to that system's FromJson. It then credits gold for the time since the last save, based
 * on the restored DPS, and adds matching kill stats. Import checks a pasted save, stores it and
 * reloads Arena so that Awake loads it.
 */
using UnityEngine;
using System;

public class SaveLoad : MonoBehaviour 
{
	public Arena arena;
	public Heroes heroes;
	public GoldBank goldBank;
	public Skills skills;
	public ActiveAbilities activeAbilities;
	public Stats stats;
	public NewGamePlus newGamePlus;
	public Animator leftPanelsAnimator;
	public static int uniqueId = 0;

	DateTime saveFileCreationDate;
	static double idleGoldEarned = 0;
	public static double GetIdleGoldEarned()
	{
		return idleGoldEarned;
	}

	void Awake()
	{
		saveFileCreationDate = DateTime.Now;
		// The explicit cast keeps the low 32 bits of the tick count. Load replaces this with the
		// saved creation date, so a loaded game keeps the same id.
		uniqueId = (int)saveFileCreationDate.Ticks;
		Load();
	}

	public string GetSaveFileStr()
	{
		return PlayerPrefs.GetString("SaveFile", string.Empty);
	}

	/// <summary>
	/// A string is valid only if it decrypts, parses and has an Arena section; any exception counts
	/// as invalid.
	/// </summary>
	bool IsValidSaveStr(string saveFileStr)
	{
		bool isValid = false;
		try
		{
			saveFileStr = Decrypt(saveFileStr);
			JSONObject json = new JSONObject(saveFileStr);
			if (json.HasField("Arena"))
			{
				isValid = true;
			}
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.ToString()); 	// This is a bit odd, but it protects against invalid user input
			isValid = false;
		}
		return isValid;
	}
	
	public bool Import(string saveFileStr)
	{
		if (IsValidSaveStr(saveFileStr))
		{
			// The still-encrypted string is stored as given, since Load decrypts it.
			PlayerPrefs.SetString("SaveFile", saveFileStr);
			Application.LoadLevel("Arena");
			return true;
		}
		return false;
	}
	
	public void Load()
	{
		string saveFileStr = PlayerPrefs.GetString("SaveFile", string.Empty);
		if (string.Empty == saveFileStr)
		{
			// With no save yet, every system keeps its defaults.
			return;
		}
		try
		{
			saveFileStr = Decrypt(saveFileStr);
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.ToString());
			// That's OK this could be a save created by a much older version and no longer supported
			return;
		}
		
		JSONObject json = new JSONObject(saveFileStr);
		if (json.HasField("saveFileCreationDate"))
		{
			saveFileCreationDate = new DateTime(long.Parse(json["saveFileCreationDate"].str));
			uniqueId = (int)saveFileCreationDate.Ticks;
		}
		if (json.HasField("Arena"))
		{
			arena.FromJson(json["Arena"]);
		}
		if (json.HasField("ActiveAbilities"))
		{
			activeAbilities.FromJson(json["ActiveAbilities"]);
		}
		if (json.HasField("NewGamePlus"))
		{
			newGamePlus.FromJson(json["NewGamePlus"]);
		}
		if (json.HasField("Heroes"))
		{
			heroes.FromJson(json["Heroes"]);
		}
		if (json.HasField("GoldBank"))
		{
			goldBank.FromJson(json["GoldBank"]);
		}
		if (json.HasField("Skills"))
		{
			skills.FromJson(json["Skills"]);
		}
		if (json.HasField("Stats"))
		{
			stats.FromJson(json["Stats"]);
		}
		// The offline reward runs after every section is restored, so GetDPS and the gold-find
		// multiplier use the loaded state.
		if (json.HasField("SaveTicks"))
		{
			long saveTicks = long.Parse(json["SaveTicks"].str);
			// A clock set backwards gives a negative span, which the secondsOffline > 0 check
			// skips.
			TimeSpan timeSinceLastSave = new TimeSpan(DateTime.Now.Ticks - saveTicks);
			double secondsOffline = timeSinceLastSave.TotalSeconds;
			// Cap elapsed time at 1 week
			if (timeSinceLastSave.TotalDays > 7)
			{
				// One week is 604800 seconds.
				secondsOffline = 7*24*60*60;
			}
			if (secondsOffline > 0)
			{
				// Offline gold is half the team DPS over the offline time, divided by 15, then
				// multiplied by gold find. For example, 100 DPS for 3600 s gives 180000 raw and
				// 12000 gold before the multiplier.
				double rawGoldEarned = Heroes.GetDPS()*secondsOffline*0.5;
				idleGoldEarned = (rawGoldEarned/15);
				idleGoldEarned *= Heroes.GetGoldFindMultiplier();
				double arenaHP = Arena.GetArenaHP(Arena.GetCurArenaIndex());
				// We know how much damage raw gold would do, and the HP of the current arena
				// How many blocks is the raw gold worth?
				if (rawGoldEarned > 0 && arenaHP > 0)
				{
					// Raw gold over arena HP gives whole blocks. With 180000 raw and 5000 HP that
					// is 36 blocks, which the second tier credits as 216 red and 108 white kills.
					long blocksDestroyed = (long)(rawGoldEarned/arenaHP);
					if (arenaHP < 1000)
					{
						stats.GetStat("Total Red Kills").value += blocksDestroyed*2;
						stats.GetStat("Total White Kills").value += blocksDestroyed*1;
					}
					else if (arenaHP < 10000)
					{
						stats.GetStat("Total Red Kills").value += blocksDestroyed*6;
						stats.GetStat("Total White Kills").value += blocksDestroyed*3;
					}
					else if (arenaHP < 100000)
					{
						stats.GetStat("Total Red Kills").value += blocksDestroyed*10;
						stats.GetStat("Total White Kills").value += blocksDestroyed*6;
					}
					else
					{
						stats.GetStat("Total Red Kills").value += blocksDestroyed*22;
						stats.GetStat("Total White Kills").value += blocksDestroyed*18;
						stats.GetStat("Total Gold Kills").value += blocksDestroyed*4;
					}
				}
				if (idleGoldEarned > 0)
				{
					GoldBank.AddGold(idleGoldEarned);
					// The summary panel is shown only when gold was actually credited.
					leftPanelsAnimator.SetTrigger("IdleSummary");
				}
			}
		}
	}
	
	public void Save()
	{
		JSONObject json = new JSONObject();
		json.AddField("saveFileCreationDate", saveFileCreationDate.Ticks.ToString());
		json.AddField("Arena", arena.ToJson());
		json.AddField("Heroes", heroes.ToJson());
		json.AddField("GoldBank", goldBank.ToJson());
		json.AddField("Skills", skills.ToJson());
		json.AddField("ActiveAbilities", activeAbilities.ToJson());
		json.AddField("Stats", stats.ToJson());
		json.AddField("NewGamePlus", newGamePlus.ToJson());
		// This is the save time in ticks, which the next Load subtracts from the current time.
		json.AddField("SaveTicks", DateTime.Now.Ticks.ToString());
		string saveFileStr = json.ToString();
		saveFileStr = Encrypt(saveFileStr);
		PlayerPrefs.SetString("SaveFile", saveFileStr);
		PlayerPrefs.Save();
	}

	string Encrypt(string str) 
	{
		// On WebGL the same call both encrypts and decrypts; other platforms use the paired string
		// methods.
		if (Application.platform == RuntimePlatform.WebGLPlayer)
		{
			return Encryption.EncryptOrDecrypt(str);
		}
		return Encryption.EncryptString(str);
	}
	
	string Decrypt(string str) 
	{
		if (Application.platform == RuntimePlatform.WebGLPlayer)
		{
			return Encryption.EncryptOrDecrypt(str);
		}
		return Encryption.DecryptString(str);
	}
}
