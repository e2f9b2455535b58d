/*
 * Typed static access to saved game state in Unity PlayerPrefs, plus a few flags kept only in
 * memory for the current run. Booleans are stored as ints, and timestamps as strings because
 * PlayerPrefs has no long type; a missing key reads as 0 or an empty string, which each getter
 * maps to its own default. The sfx flag and the high score table are cached in static fields. The
 * table is parsed lazily from one delimited string, trimmed by UpdateHighScores and written back
 * only by SaveHighScores.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CarrotPrefs
{
	// ugly workaround because we are accessing this value pretty often
	private static bool? _isSfx;

    /// <summary>
    /// Held in memory only, so it is false again on every launch and resetAll does not touch it.
    /// </summary>
    private static bool _shouldRestart = false;
	
    public static bool ShouldRestart {
        get {
            return _shouldRestart;
        }
        set {
            _shouldRestart = value;
        }
    }
	public static int xp_level_boy {
        get {
            return PlayerPrefs.GetInt("xp_level_boy");
        }
        set {
            PlayerPrefs.SetInt("xp_level_boy", value);
        }
    }
	/// <summary>
	/// A missing or unparsable string reads as 0, as it does before the first write; resetAll seeds
	/// "0" explicitly.
	/// </summary>
	public static long lastRateUSTime
	{
		get
		{
			long rv;
			if (long.TryParse(PlayerPrefs.GetString("lastRateUSTime"), out rv))
			{
				return rv;
			}
			else
			{
				return 0;
			}
		}
		set
		{
			PlayerPrefs.SetString("lastRateUSTime", value.ToString());
		}
	}
	public static int  Exp_boy{
	    get{
	        return PlayerPrefs.GetInt("exp_boy");
	    }
	    set{
	        PlayerPrefs.SetInt("exp_boy",value);
	    }
	}
	/// <summary>
	/// Any positive stored int reads true, and a missing key reads 0, so it is false until set.
	/// </summary>
	public static bool RateUS{
		get{
			return PlayerPrefs.GetInt("rateUS") > 0;
		}
		set{
			PlayerPrefs.SetInt("rateUS", value ? 1 : 0);
		}
	}
	public static bool LikeUS{
		get{
			return PlayerPrefs.GetInt("likeUS") > 0;
		}
		set{
			PlayerPrefs.SetInt("likeUS", value ? 1 : 0);
		}
	}
	static public int WeaponIndex {
        get {
            return PlayerPrefs.GetInt("weaponIndex");
        }
        set {
            PlayerPrefs.SetInt("weaponIndex", value);
        }
    }
	static public int LevelIndex {
        get {
            return PlayerPrefs.GetInt("levelIndex");
        }
        set {
            PlayerPrefs.SetInt("levelIndex", value);
        }
    }
	static public int SkinIndex {
        get {
            return PlayerPrefs.GetInt("skinIndex");
        }
        set {
            PlayerPrefs.SetInt("skinIndex", value);
        }
    }
	static public int PointsAmount {
        get {
            return PlayerPrefs.GetInt("PointsAmount");
        }
        set {
            PlayerPrefs.SetInt("PointsAmount", value);
        }
    }
	static public int CoinsAmount {
        get {
            return PlayerPrefs.GetInt("CoinsAmout");
        }
        set {
            PlayerPrefs.SetInt("CoinsAmout", value);

        }
    }
	
	static public int GemsAmout {
        get {
            return PlayerPrefs.GetInt("GemsAmout");
        }
        set {
            PlayerPrefs.SetInt("GemsAmout", value);
        }
    }
	
	/// <summary>
	/// Only a stored 1 reads true; since a missing key reads as 0, music starts off on a fresh
	/// install and after resetAll.
	/// </summary>
	static public bool isMusic {
        get {
            return PlayerPrefs.GetInt("isMusic") == 1 ? true : false;
        }
        set {
            PlayerPrefs.SetInt("isMusic", value ? 1 : 0);
        }
    }
	
	static public bool isSfx {
        get {
			if (!_isSfx.HasValue) 
			{
				// A missing key reads 0, so sfx is off until the setter stores 1.
				_isSfx = PlayerPrefs.GetInt("isSfx") == 1 ? true : false;
			}
			return _isSfx.Value;
        }
        set {
            // The key and the cache are updated together, so later reads agree with storage
            // without going back to PlayerPrefs.
            PlayerPrefs.SetInt("isSfx", value ? 1 : 0);
			_isSfx = value;
        }
    }
	
	/// <summary>
	/// DeleteAll wipes every key, then the rate, like and ad timestamps, experience and the
	/// checkpoint tip are seeded again; the cached table and sfx flag are dropped so the next read
	/// rebuilds the table from defaults and reads the flag again.
	/// </summary>
	static public void resetAll() {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetString("lastRateUSTime", "0");
		PlayerPrefs.SetString("lastLikeUSTime", "0");
		PlayerPrefs.SetString("lastRewardForAd", "0");
		PlayerPrefs.SetInt("exp_boy", 0);
        PlayerPrefs.SetInt("checkpointTip", 1);
		_highScores = null;
		_isSfx = null;
	}

	public static bool GetIsFinished(string name)
    {
        // HasKey guards the read, so a name never saved reports false; only a stored 1 means
        // finished, and a stored 0 or 5 both give false.
        return PlayerPrefs.HasKey("isFinished_" + name) ? (PlayerPrefs.GetInt("isFinished_" + name) == 1 ? true : false) : false;
    }

    public static void SetIsFinished(string name, bool finished)
    {
        PlayerPrefs.SetInt("isFinished_" + name, finished ? 1 : 0);
    }

    public static bool GetWeaponLock(string name)
    {

        // Same layout as the finish flag, under "WeaponLock_" plus the name; true is what
        // CoinShop.isWeaponUnlocked reads as unlocked.
        return PlayerPrefs.HasKey("WeaponLock_" + name) ? (PlayerPrefs.GetInt("WeaponLock_" + name) == 1 ? true : false) : false;
    }

    public static void SetWeaponLock(string name, bool key)
    {
        PlayerPrefs.SetInt("WeaponLock_" + name, key ? 1 : 0);
    }

    public static bool GetSkinLock(string name)
    {
        // Same layout under "SkinLock_" plus the name; true is what CoinShop.isSkinUnlocked reads
        // as unlocked.
        return PlayerPrefs.HasKey("SkinLock_" + name) ? (PlayerPrefs.GetInt("SkinLock_" + name) == 1 ? true : false) : false;
    }

    public static void SetSkinLock(string name, bool key)
    {
        PlayerPrefs.SetInt("SkinLock_" + name, key ? 1 : 0);
    }

    public static void SetCheckpoint(string name,bool unlocked)
    {
        // The key is "Checkpoint" joined directly to the name with no separator, e.g. name "3"
        // gives "Checkpoint3".
        PlayerPrefs.SetInt("Checkpoint" + name, unlocked ? 1 : 0);
    }

    public static  bool GetCheckpoint(string name)
    {
        return PlayerPrefs.HasKey("Checkpoint" + name) ? (PlayerPrefs.GetInt("Checkpoint" + name) == 1 ? true : false) : false;
    }

    /// <summary>
    /// Memory-only like ShouldRestart, so it is false again on each launch.
    /// </summary>
    static bool _startCheckpoint = false;
    public static bool StartCheckpoint
    {
        get
        {
            return _startCheckpoint;
        }
        set
        {
            _startCheckpoint = value;
        }
    }

    public static bool ShowCheckpointTip
    {
        get
        {
           // resetAll seeds this key to 1, so the tip shows after a reset, while a key never
           // written reads 0 and hides it.
           return PlayerPrefs.GetInt("checkpointTip") == 1 ? true : false;

        }
        set
        {
            PlayerPrefs.SetInt("checkpointTip", value ? 1 : 0);
        }

    }
    //Date of last Like Us popup shown
    public static long lastLikeUSTime
    {
        get
        {
            long rv;
            if (long.TryParse(PlayerPrefs.GetString("lastLikeUSTime"), out rv))
            {
                return rv;
            }
            else
            {
                return 0;
            }
        }
        set
        {
            PlayerPrefs.SetString("lastLikeUSTime", value.ToString());
        }
    }
    //Date of last reward for ad watching
    public static long lastRewardForAd
    {
        get
        {
            long rv;
            if (long.TryParse(PlayerPrefs.GetString("lastRewardForAd"), out rv))
            {
                return rv;
            }
            else
            {
                return 0;
            }
        }
        set
        {
            PlayerPrefs.SetString("lastRewardForAd", value.ToString());
        }
    }

    public static bool LevelJustFinished
    {
        get
        {
            return PlayerPrefs.GetInt("LevelJustFinished") > 0;
        }
        set
        {
            PlayerPrefs.SetInt("LevelJustFinished", value ? 1 : 0);
        }
    }

    public static bool ControlsSwitched
    {
        get
        {
            return PlayerPrefs.GetInt("ControlsSwitched") > 0;
        }
        set
        {
            PlayerPrefs.SetInt("ControlsSwitched", value ? 1 : 0);
        }
    }

	/// <summary>
	/// ShowControlOverlayTilt=true -> showing overlay
	/// </summary>
	public static bool ShowControlOverlayTilt
	{
		get
		{
			// Stored inverted: 0 means show. A missing key reads 0 and shows the overlay until it
			// is set false, which stores 1.
			return PlayerPrefs.GetInt("ShowControlOverlayTilt") == 0;
		}
		set
		{
			PlayerPrefs.SetInt("ShowControlOverlayTilt", value ? 0 : 1);
		}
	}

	/// <summary>
	/// ShowControlOverlayButtons=true -> showing overlay
	/// </summary>
	public static bool ShowControlOverlayButtons
	{
		get
		{
			// Same inverted storage as the tilt overlay, so this overlay also shows by default.
			return PlayerPrefs.GetInt("ShowControlOverlayButtons") == 0;
		}
		set
		{
			PlayerPrefs.SetInt("ShowControlOverlayButtons", value ? 0 : 1);
		}
	}

	public static bool ShowMenuTutorial
	{
		get
		{
			// Also inverted, so the menu tutorial shows until it is set false.
			return PlayerPrefs.GetInt("ShowMenuTutorial") == 0;
		}
		set
		{
			PlayerPrefs.SetInt("ShowMenuTutorial", value ? 0 : 1);
		}
	}

    public static bool newLevelUnlocked
    {
        get
        {
            return PlayerPrefs.GetInt("newLevelUnlocked") > 0;
        }
        set
        {
            PlayerPrefs.SetInt("newLevelUnlocked", value ? 1 : 0);
        }
    }

	public struct HighScoreItem: System.IComparable<HighScoreItem>
	{
		public string name;
		public int score;

		/// <summary>
		/// Orders ascending by score through the difference, e.g. 3000 against 5000 gives -2000.
		/// </summary>
		public int CompareTo(HighScoreItem obj)
		{
			return this.score - obj.score;
		}

		/// <summary>
		/// Produces the "name=score" pair that HighScores parses and SaveHighScores joins with ';',
		/// e.g. "Joe=5000".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}={1}", name, score);
		}
	}

	/// <summary>
	/// Null means not loaded. The getter returns this list itself, so changes made through it stay
	/// in memory until SaveHighScores writes them or the cache is cleared.
	/// </summary>
	private static List<HighScoreItem> _highScores;
	/// <summary>
	/// Built once per run and not cleared by resetAll, so a table rebuilt after a reset reuses the
	/// same random names.
	/// </summary>
	private static string _defaultString;
	private static readonly string[] _defaultStringNames = new string[]{
		"Joe",
		"Billy",
		"Dragon",
		"Alien",
		"Dude",
		"Flap",
		"Gorg",
		"Rumen",
		"Kate",
		"Anne",
		"Dick",
		"Drow",
		"Elve",
		"Ninja",
		"Bobby",
		"Rocky",
		"Dr Monkey",
		"Skull's",
	};
	/// <summary>
	/// Size of the generated default table and the cap applied by UpdateHighScores and
	/// SaveHighScores.
	/// </summary>
	private const int highScoreItemsCount = 20;
	
	public static List<HighScoreItem> HighScores{
		get{
			if (_highScores==null) {
				_highScores = new List<HighScoreItem>();
				string defaultHS = GetDefaultString();
				// The default string is used only when the "HighScores" key is missing.
				string strHighScores = PlayerPrefs.GetString("HighScores", defaultHS);
				string[] splittedHS = strHighScores.Split(';');
				foreach(var item in splittedHS) {
					var hsItem = item.Split('=');
					// Pieces that do not split into exactly two parts are skipped, e.g. the empty
					// piece between ";;" or a name containing '='.
					if (hsItem.Length==2) {
						int parsedScore = 0;
						// A score that fails to parse is kept with score 0 rather than dropped.
						int.TryParse(hsItem[1], out parsedScore);
						_highScores.Add(new HighScoreItem{
							name = hsItem[0] ?? string.Empty,
							score = parsedScore,
						});
					}
				}
				// Sorted highest first on load; nothing is trimmed here, so a stored string with
				// more than 20 pairs loads in full.
				_highScores = _highScores.OrderByDescending(h=>h.score).ToList();
			}
			return _highScores;
		}
	}

	private static string GetDefaultString()
	{
		// Built once: entry i scores (20 - i) * 1000, so the list runs 20000, 19000 down to 1000,
		// already in descending order.
		if (_defaultString==null) {
			_defaultString = string.Empty;
			for (int i=0; i<highScoreItemsCount; i++) {
				// Random.Range with int arguments excludes the upper bound, so any name in the
				// list can be picked.
				_defaultString += _defaultStringNames[Random.Range(0, _defaultStringNames.Length)] + "=" + (((highScoreItemsCount-i)*1000));
				// A separator follows each entry but the last, giving 19 ';' and no trailing one.
				if (i<highScoreItemsCount-1) _defaultString+=";";
			}
		}
		return _defaultString;
	}

	public static void UpdateHighScores()
	{
		// Reads through HighScores, loading from storage first if the cache is empty, then keeps
		// the top 20 by score as a new list.
		_highScores = HighScores.OrderByDescending(h=>h.score).Take(highScoreItemsCount).ToList();
	}

	public static void SaveHighScores()
	{
		// Does nothing when the table was never loaded or was cleared, so the stored string stays
		// as it was.
		if (_highScores!=null) {
			// Writes at most 20 pairs in the "name=score;name=score" form that the getter parses.
			PlayerPrefs.SetString("HighScores", string.Join(";", HighScores.Take(highScoreItemsCount).OrderByDescending(h=>h.score).Select(h=>h.ToString()).ToArray()));
		}
	}
	
	public static void HighScoresClearCache()
	{
		// The next HighScores read parses storage again, discarding changes that were not saved.
		_highScores = null;
	}
	
	public static int LastScore
	{
		get
		{
			// Reads 0 when nothing has been stored.
			return PlayerPrefs.GetInt("LastScore", 0);
		}
		set
		{
			PlayerPrefs.SetInt("LastScore", value);
		}
	}
	

	public static long lastTimeRewardWatched
	{
		get
		{
			long rv;
			// Same string-backed long as the other timestamps, but resetAll does not seed this
			// key; a missing key still reads 0 through the parse fallback.
			if (long.TryParse(PlayerPrefs.GetString("lastTimeRewardWatched"), out rv))
			{
				return rv;
			}
			else
			{
				return 0;
			}
		}
		set
		{
			PlayerPrefs.SetString("lastTimeRewardWatched", value.ToString());
		}
	}
}
