/*
 * Loads the player's progress as JSON through PlayerPreferences in Awake and keeps it in
 * PlayerData, next to a HashSet copy of the unlocked levels used for quick lookups; every path
 * that unlocks a level adds it to both. Menus ask it for the current chapter, level states and
 * completion counts, while SaveLevelResult, UnlockLevel, ConsumeHints and the hint bonus change
 * stars, hints and unlocks. Most changes call Save at once, and UpdateWhenInvalid saves again.
 * Awake must run before the other methods, since several read _playerData without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Scripts.Data.Level;
using Scripts.Data.User;
using Scripts.Level;
using UnityEngine;

namespace Scripts.Managers
{
	public class PlayerDataManager : InvalidableMonoBehaviour
	{
		private const string PlayerDataKey = "PlayerData";
		private const string Token = "d41d8cd98f00b204e9800998ecf8427e";
		private const int UnlockLevelCost = 3;
		/// <summary>
		/// UpdateHintBonus spends StarsCount in blocks of this size, and each block gives
		/// HintBonusAward hints.
		/// </summary>
		private const int HintBonusRequiredStars = 30;
		private const int HintBonusAward = 2;

		private PlayerData _playerData;
		private Game _game;
		/// <summary>
		/// Mirrors _playerData.UnlockedLevels as LevelNumber values; Awake and ResetProgress
		/// rebuild it from that list.
		/// </summary>
		private HashSet<LevelNumber> _unlockedLevels;

		protected Game Game
		{
			get { return _game ?? (_game = GetComponent<Game>()); }
		}

		/// <summary>
		/// Gives the highest chapter among the unlocked levels, or 1 when no data is loaded or
		/// nothing is unlocked; unlocked levels in chapters 1 and 2 give 2.
		/// </summary>
		public int CurrentChapter
		{
			get
			{
				if (_playerData == null) { return 1; }

				var chapter = 1;
				foreach (var unlockedLevel in UnlockedLevels)
				{
					if (unlockedLevel.Chapter > chapter) { chapter = unlockedLevel.Chapter; }
				}

				return chapter;
			}
		}

		public int HintCount { get { return _playerData != null ? _playerData.HintCount : 0; } }

		public bool HasHintsToUnlockLevel { get { return HintCount >= UnlockLevelCost; } }

		public bool ShowTutorial
		{
			get { return GetLevelResult(LevelNumber.Tutorial) == null; }
		}

		protected HashSet<LevelNumber> UnlockedLevels
		{
			get { return _unlockedLevels ?? (_unlockedLevels = new HashSet<LevelNumber>()); }
			set { _unlockedLevels = value; }
		}

		/// <summary>
		/// Any stored LevelResult counts as completed, so this is the number of results whose level
		/// belongs to the chapter, or 0 before data is loaded.
		/// </summary>
		public int GetCompletedLevelsCount(int chapter)
		{
			return _playerData != null
				? _playerData.LevelResults.Count(x => ((LevelNumber)x.LevelNumber).Chapter == chapter)
				: 0;
		}

		/// <summary>
		/// Unlocked levels are Finished when a result exists and Unfinished otherwise. A locked
		/// level is Unlockable only when it directly follows the highest unlocked level of its own
		/// chapter: with levels 1 to 4 unlocked, level 5 is Unlockable and level 6 is Locked. With
		/// nothing unlocked in the chapter, lastLevel stays 0 and level 1 is Unlockable.
		/// </summary>
		public LevelState GetLevelState(LevelNumber levelNumber)
		{
			if (UnlockedLevels.Contains(levelNumber))
			{
				return GetLevelResult(levelNumber) != null ? LevelState.Finished : LevelState.Unfinished;
			}

			var lastLevel = 0;
			foreach (var unlockedLevel in UnlockedLevels)
			{
				if (unlockedLevel.Chapter == levelNumber.Chapter && unlockedLevel.Level > lastLevel)
				{
					lastLevel = unlockedLevel.Level;
				}
			}

			return (levelNumber.Level == lastLevel + 1) ? LevelState.Unlockable : LevelState.Locked;
		}

		/// <summary>
		/// A first clear stores the whole result and counts all its stars as new. Later clears keep
		/// the best score, the lowest time and the most stars, and flag each new record in the
		/// SaveResult. Only the gain in stars is added, so replaying a 1-star level for 3 stars
		/// adds 2, and replaying it for 1 star adds nothing. The next level is then unlocked if the
		/// game data has it, analytics are told, and the data is saved.
		/// </summary>
		public SaveResult SaveLevelResult(LevelNumber levelNumber, int score, float time, int stars, int moves, int hints)
		{
			var result = new SaveResult();
			var diffStars = 0;
			var levelResult = GetLevelResult(levelNumber);
            if (levelResult == null)
			{
				levelResult = new LevelResult { LevelNumber = levelNumber, BestTime = time, HighScore = score, Stars = stars };
				_playerData.LevelResults.Add(levelResult);
				diffStars = stars;
			}
			else
			{
				if (score > levelResult.HighScore) { levelResult.HighScore = score; result.NewHightScore = true; }
				if (time < levelResult.BestTime) { levelResult.BestTime = time; result.NewBestTime = true; }                
				if (stars > levelResult.Stars) { diffStars = stars - levelResult.Stars; levelResult.Stars = stars; }
			}

			// The hint bonus spends StarsCount, while TotalStarsCount keeps the running total
			// until ResetProgress.
			_playerData.StarsCount += diffStars;
			_playerData.TotalStarsCount += diffStars;

			var nextLevelNumber = levelNumber.GetNext();
            if (Game.GameData.HasLevel(nextLevelNumber) && !UnlockedLevels.Contains(nextLevelNumber))
			{
				UnlockedLevels.Add(nextLevelNumber);
				_playerData.UnlockedLevels.Add(nextLevelNumber);
				result.UnlockedLevel = true;
			}

			Game.Analytics.LevelCleared(levelNumber, time, score, stars, moves, hints);

			Save();

			return result;
		}

		/// <summary>
		/// Returns null when the level has no stored result; ShowTutorial and GetLevelState use
		/// that to tell played levels from unplayed ones.
		/// </summary>
		public LevelResult GetLevelResult(LevelNumber levelNumber)
		{
			return _playerData.LevelResults.FirstOrDefault(x => (LevelNumber)x.LevelNumber == levelNumber);
		}

		/// <summary>
		/// Costs UnlockLevelCost hints and returns false, changing nothing, when fewer hints remain
		/// or the game data lacks the level. Only those two things are checked here, so the caller
		/// chooses which level to pass.
		/// </summary>
		public bool UnlockLevel(LevelNumber levelNumber)
		{
			if (!HasHintsToUnlockLevel) { return false; }

			if (!Game.GameData.HasLevel(levelNumber)) { return false; }

			_unlockedLevels.Add(levelNumber);
			_playerData.UnlockedLevels.Add(levelNumber);
			ConsumeHints(levelNumber, "Unlocked level", UnlockLevelCost);
			Game.Analytics.LevelUnlocked(levelNumber);
			Save();
			return true;
		}

		/// <summary>
		/// Restores a new player's progress but keeps the hints: only new LevelNumber(1, 1) stays
		/// unlocked, and results, shown infos and both star counts are cleared. The lookup set is
		/// rebuilt from the list so the two agree.
		/// </summary>
		public void ResetProgress()
		{
			_playerData.UnlockedLevels.Clear();
			_playerData.UnlockedLevels.Add(new LevelNumber(1, 1));
			_playerData.LevelResults.Clear();
			_playerData.DisplayedInfos.Clear();
			_playerData.StarsCount = 0;
			_playerData.TotalStarsCount = 0;
			UnlockedLevels = new HashSet<LevelNumber>(_playerData.UnlockedLevels.Select(x => (LevelNumber)x));
			Save();
			Game.Analytics.ResetProgress();
		}

		/// <summary>
		/// Throws InvalidOperationException when fewer than count hints remain, so callers check
		/// HintCount first. It does not save by itself; UnlockLevel saves after calling it.
		/// </summary>
		public void ConsumeHints(LevelNumber levelNumber, string action, int count)
		{
			if (_playerData.HintCount < count) { throw new InvalidOperationException(); }

			_playerData.HintCount -= count;
			// In a release-candidate build, falling below UnlockLevelCost refills hints to
			// PlayerData.InitialHintCount; for example, 4 hints minus 3 leaves 1, which triggers
			// the refill.
			if (_playerData.HintCount < UnlockLevelCost && GameVersion.Current.IsReleaseCandidate)
			{
				_playerData.HintCount = PlayerData.InitialHintCount;
			}

			Game.Analytics.UseHints(levelNumber, action, count);
		}

		public void AddHints(int count)
		{
			if (_playerData != null)
			{
				_playerData.HintCount += count;
				Save();
			}
		}

		public void ResetHints()
		{
			if (_playerData != null)
			{
				_playerData.HintCount = PlayerData.InitialHintCount;
				Save();
			}
		}

		/// <summary>
		/// Info codes from the game data that are not yet in DisplayedInfos come first. Only when
		/// none is left is the hint bonus tried, and a granted bonus is reported as "HINT_BONUS".
		/// The bonus is granted during this call, not when the caller shows it, and a null result
		/// means there is nothing to show.
		/// </summary>
		public string GetNextInfoCode(LevelNumber levelNumber)
		{
			var infoCode = Game.GameData.GetFirstInfoCode(levelNumber, _playerData.DisplayedInfos);
			if (infoCode != null)
			{
				return infoCode;
			}

			if (UpdateHintBonus())
			{
				return "HINT_BONUS";
			}

			return null;
		}

		/// <summary>
		/// Duplicates are ignored, and Save runs only when a new code is added.
		/// </summary>
		public void SaveDisplayedInfo(string infoCode)
		{
			if (!_playerData.DisplayedInfos.Contains(infoCode))
			{
				_playerData.DisplayedInfos.Add(infoCode);
				Save();
			}
		}

		/// <summary>
		/// PlayerPreferences stores the JSON encoded, with a check value, under a hashed key.
		/// </summary>
		public void Save()
		{
			PlayerPreferences.SetString(PlayerDataKey, JsonUtility.ToJson(_playerData), Token);
		}

		/// <summary>
		/// Starts from a fresh PlayerData, so a missing or empty entry gives a new player. The
		/// finally block runs even when reading or parsing throws: the lookup set is then built
		/// from the defaults, the defaults are saved over the stored entry, and the exception still
		/// propagates.
		/// </summary>
		protected void Awake()
		{
			_playerData = new PlayerData();
			try
			{
				var json = PlayerPreferences.GetString(PlayerDataKey, Token);
				if (!string.IsNullOrEmpty(json))
				{
					_playerData = JsonUtility.FromJson<PlayerData>(json);
				}
			}
			finally
			{
				UnlockedLevels = new HashSet<LevelNumber>(_playerData.UnlockedLevels.Select(x => (LevelNumber)x));

				foreach (var levelResult in _playerData.LevelResults)
				{
					// For each result on level 9, the level after it is added to both unlocked
					// collections when the game data has it and it is not yet unlocked; the Save
					// below stores these additions.
					var currentLevelNumber = (LevelNumber)levelResult.LevelNumber;
					if (currentLevelNumber.Level == 9)
					{
						var nextLevelNumber = currentLevelNumber.GetNext();
						if (Game.GameData.HasLevel(nextLevelNumber) && !UnlockedLevels.Contains(nextLevelNumber))
						{
							UnlockedLevels.Add(nextLevelNumber);
							_playerData.UnlockedLevels.Add(nextLevelNumber);
						}	
					}
				}
				
				Save();
			}
		}

		protected override void UpdateWhenInvalid()
		{
			Save();
		}

		/// <summary>
		/// Turns 30 spare stars into 2 hints, once per call: with 65 stars it leaves 35, adds 2
		/// hints, saves and logs the award. Below 30 stars it changes nothing and returns false.
		/// </summary>
		private bool UpdateHintBonus()
		{
			if (_playerData.StarsCount < HintBonusRequiredStars) { return false; }
			_playerData.StarsCount -= HintBonusRequiredStars;
			_playerData.HintCount += HintBonusAward;
			Save();

			Game.Analytics.HintBonus("Collected " + HintBonusRequiredStars + " stars", HintBonusAward);

			return true;
		}
	}
}
