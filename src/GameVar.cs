/*
 * Keeps the player's progress, purchases and settings in static fields and mirrors every change
 * into Unity PlayerPrefs straight away. init() loads the stored values once, and most accessors
 * call it lazily first. A few accessors, such as the equipment getters and the on-sale timer, read
 * the fields without calling init, so they see defaults until something else has loaded them.
 * Level unlocks, stars, scores and notices are read from PlayerPrefs on each call and are not
 * cached. The daily bonus compares whole-day numbers taken from the millisecond server time with a
 * stored streak start.
 */
using UnityEngine;
using System;

public class GameVar {
	public static DataLevel dataLevel;
	public static int scoreTarget;
	public static float scoreCurrent;
	public const long DAY = TimeSpan.TicksPerDay;
	/// <summary>
	/// 86,400,000; the bonus code divides millisecond timestamps by this to get whole day numbers.
	/// </summary>
	private const long XDAY = 24 * 3600 * 1000; //miliseconds every day
	private static long timeOnSale = 0; 
	private static int VS_DIFFICULTY_MIN_LEVEL = 0;
	private static int VS_DIFFICULTY_MAX_LEVEL = 4;
	private static int userCoins = 0;
	private static int VSDifficultyLevel = 0;
	private static bool[] statusVS = new bool[Var.MAX_VS_LEVEL_COUNT];
	private static int defaultBow = 0;
	private static int defaultCharacter = 0;
	/// <summary>
	/// ShoppingBuy keeps at most one arrow at 2 when it sets one, and GetArrowIndex picks the first
	/// entry that is 2 or more.
	/// </summary>
	private static int[] statusArrow = new int[Var.MAX_ARROWTYPE_COUNT];//0:not got, 1 got, 2: got and in use now
	/// <summary>
	/// Each entry counts purchases; a particle part at 2 or more counts as equipped.
	/// </summary>
	private static int[] statusParts = new int[Var.MAX_PARTS_COUNT];
	private static bool[] statusBow = new bool[Var.MAX_BOWTYPE_COUNT];
	private static bool[] statusCharacter = new bool[Var.MAX_CHARACTER_COUNT];
	private static int OnSaleBuyCount = 0;
	private static int bonusCount = 0;
	private static string bonusTime = null;
	private static bool initiliazed = false;

	public static bool isFirstOpen = false;
	public static bool isSoundOn = true;
	public static bool isMusicOn = true;

	public static GameMode gameMode = GameMode.Single;
	public static int levelBig = 2;
	public static int levelSmall = 10;
	public static float airSpeed = 0;
	
	/// <summary>
	/// Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds; the result is negative once
	/// the deadline has passed, or if init has not run yet and timeOnSale is still 0.
	/// </summary>
	public static long GetTimeOnSaleLeft() {
		return (timeOnSale -  System.DateTime.Now.Ticks)/10000000;
	}
	
	/// <summary>
	/// The index is checked before init, and the debug flag unlocks every valid index regardless of
	/// what is stored.
	/// </summary>
	public static bool GetVSStatus(int index) {
		if (index < 0 || index >= Var.MAX_VS_LEVEL_COUNT)
			return false;
		if (!initiliazed)
			init();
		if (GameHelper.DEBUG_VS)
			return true;
		return statusVS[index];
	}
		
	public static void init() {
		if (initiliazed)
			return;
		// The flag is set before loading, so getters called during loading do not run init again.
		initiliazed = true;
		isFirstOpen = PlayerPrefs.GetInt("firstOpen", 1) == 1;
		if (isFirstOpen) {
			// Two days in ticks, 2*86,400*10^7 = 1.728*10^12; the L suffix keeps the product in
			// long arithmetic.
			timeOnSale = System.DateTime.Now.Ticks + 2L*24*3600*1000*10000;
			PlayerPrefs.SetString("timeOnSale", timeOnSale.ToString());
			PlayerPrefs.SetInt("firstOpen", 0);
		} else {
			try {
				timeOnSale = long.Parse(PlayerPrefs.GetString("timeOnSale"));
			} catch (System.Exception) {
				timeOnSale = System.DateTime.Now.Ticks + 2L*24*3600*1000*10000; 
				PlayerPrefs.SetString("timeOnSale", timeOnSale.ToString());
			}
		}
		
		GameHelper.isTutorialShowed = PlayerPrefs.GetInt("tutorial", 0) == 1;

		// -1 means no bonus has been claimed yet; the bonus methods treat it like a broken streak.
		bonusCount = PlayerPrefs.GetInt("BonusCount", -1);
		// The default is the current local time in milliseconds (Ticks/10000); it is only written
		// back by SetBonusCountGet.
		bonusTime = PlayerPrefs.GetString("BonusTime", "" + System.DateTime.Now.Ticks/10000);
		Debug.Log("bonus time: " + bonusTime);
		
		for (int j=0; j<Var.MAX_VS_LEVEL_COUNT; j++)
			statusVS[j] = PlayerPrefs.GetInt("VS" + j, 0) == 1;
		OnSaleBuyCount = PlayerPrefs.GetInt("OnSaleBuyCount", 0);
		isSoundOn = PlayerPrefs.GetInt("SoundOn", 1) == 1;
		isMusicOn = PlayerPrefs.GetInt("MusicOn", 1) == 1;
		userCoins = PlayerPrefs.GetInt("UserCoins", 0);
		VSDifficultyLevel = PlayerPrefs.GetInt("VSDifficultyLevel", 0);
		
		for (int j=0; j<Var.MAX_BOWTYPE_COUNT; j++)
			statusBow[j] = PlayerPrefs.GetInt("BuyBow" + j, 0) == 1;
		for (int j=0; j<Var.MAX_ARROWTYPE_COUNT; j++)
			statusArrow[j] = PlayerPrefs.GetInt("BuyArrow" + j, 0);
		for (int j=0; j<Var.MAX_PARTS_COUNT; j++)
			statusParts[j] = PlayerPrefs.GetInt("BuyPart" + j, 0);
		for (int j=0; j<Var.MAX_CHARACTER_COUNT; j++)
			statusCharacter[j] = PlayerPrefs.GetInt("BuyCharacter" + j, 0) == 1;
		
		// Slot 0 of bows, arrows and characters counts as owned whatever was stored.
		statusBow[0] = true;
		statusArrow[0] = 1;
		statusCharacter[0] = true;
		defaultBow = PlayerPrefs.GetInt("BowDefault", 0);
		defaultCharacter = PlayerPrefs.GetInt("CharacterDefault", 0);
		// An owned or out-of-range stored bow is kept; only an in-range bow that is not owned
		// falls back to 0.
		if (defaultBow > 0 && defaultBow < Var.MAX_BOWTYPE_COUNT && !statusBow[defaultBow])
			defaultBow = 0;
	}
	
	public static void SetTutorialShowed() {
		GameHelper.isTutorialShowed = true;
		PlayerPrefs.SetInt("tutorial", 1);
	}
	
	public static bool IsRateShow() {
		return PlayerPrefs.GetInt("RATE", 0) == 1;
	}
	public static void SetRateShow() {
		PlayerPrefs.SetInt("RATE", 1);
	}
	
	public static void SetVSStatus(int index) {
		if (index < 0 || index >= Var.MAX_VS_LEVEL_COUNT)
			return;
		if (!initiliazed)
			init();
		statusVS[index] = true;
		PlayerPrefs.SetInt("VS"+index, 1);
	}
	
	public static bool IsNoticeWindShow() {
		return PlayerPrefs.GetInt("notice0", 0) == 1;
	}
	
	public static bool IsNoticeTargetMoveShow() {
		return PlayerPrefs.GetInt("notice1", 0) == 1;
	}
	
	public static void SetNoticeWindShow() {
		PlayerPrefs.SetInt("notice0", 1);
	}
	
	public static void SetNoticeTargetMoveShow() {
		PlayerPrefs.SetInt("notice1", 1);
	}
	
	public static int GetRewardLevelTime(int level) {
		return PlayerPrefs.GetInt("RewardTime" + level, 0);
	}
	
	public static void SetRewardLevelTime(int level) {
		// Stores the day number Ticks/TicksPerDay as an int.
		PlayerPrefs.SetInt("RewardTime" + level, (int)(System.DateTime.Now.Ticks/GameVar.DAY));
	}
	
	public static int GetOnSaleBuyCount() {
		if (!initiliazed)
			init();
		return OnSaleBuyCount;
	}
	
	public static bool GetMusicOn() {
		if (!initiliazed)
			init();
		return isMusicOn;
	}
	
	public static bool GetSoundOn() {
		if (!initiliazed)
			init();
		return isSoundOn;
	}
	
	public static void SetMusicOn(bool on) {
		if (!initiliazed)
		init();
		isMusicOn = on;
		PlayerPrefs.SetInt("MusicOn", on ? 1 : 0);
	}
	
	public static void SetSoundOn(bool on) {
		if (!initiliazed)
			init();
		isSoundOn = on;
		PlayerPrefs.SetInt("SoundOn", on ? 1 : 0);
	}
	
	public static void SetOnSaleBuyCount(int count) {
		if (!initiliazed)
			init();
		OnSaleBuyCount = count;
		PlayerPrefs.SetInt("OnSaleBuyCount", OnSaleBuyCount);
	}
	
	public static int GetBonusCountAlreadyGot() {
		return bonusCount;
	}
	
	/// <summary>
	/// Returns -1 when the server time is unavailable or today is already claimed, 0 when a new
	/// streak would start, and bonusCount+1 on the next consecutive day. Example: bonusCount 2 and
	/// start day 100; day 103 gives days 3, so it returns 3; day 104 gives 0; day 102 gives -1.
	/// </summary>
	public static int GetBonusCount() {
		if (!initiliazed)
			init();
		long serverTimeMili = Platform.GetServerTime();
		if (serverTimeMili == -1)
			return -1;
		long initMili = 0;
		if (!long.TryParse(bonusTime, out initMili))
			initMili = serverTimeMili;
		// Day numbers are truncated before subtracting, so crossing midnight counts as a day even
		// if less than 24 hours have passed.
		long days = serverTimeMili/(XDAY) - initMili/(XDAY);
		Debug.Log("days: " + initMili + "  " + serverTimeMili + "  " + days);
		if (bonusCount == -1 || days > bonusCount + 1) {
			return 0;
		} else if (days == bonusCount + 1) {
			return bonusCount + 1;
		} else if (days < bonusCount + 1) {
			return -1;
		}
		Debug.Log("get bonus day count: " + bonusCount);
		return bonusCount;
	}
	
	/// <summary>
	/// Call GetBonusCount first so init has loaded the stored streak. BonusTime only moves when a
	/// streak restarts, so days keep counting from the streak start, which is why days is compared
	/// with bonusCount+1.
	/// </summary>
	public static void SetBonusCountGet() {
		long serverTimeMili = Platform.GetServerTime();
		if (serverTimeMili == -1)
			return;
		long initMili = 0;
		if (!long.TryParse(bonusTime, out initMili))
			initMili = serverTimeMili;
		long days = serverTimeMili/(XDAY) - initMili/(XDAY);
		Debug.Log("days: " + initMili + "  " + serverTimeMili + "  " + days);
		if (bonusCount == -1 || days > bonusCount + 1) {
			bonusCount = 0;
			PlayerPrefs.SetInt("BonusCount", bonusCount);
			PlayerPrefs.SetString("BonusTime", bonusTime = serverTimeMili.ToString());
		} else if (days == bonusCount + 1) {
			bonusCount++;
			// The modulo keeps the event id in 0 to 30, e.g. a streak of 32 logs id 1.
			Platform.FlurryLogEvent(Var.ENENT_DAILY_LOGIN + bonusCount%31);//event id 0-30;
			PlayerPrefs.SetInt("BonusCount", bonusCount);
		}
	}
	
	/// <summary>
	/// Types 0 and 3 are ignored, and the value is written as given without clearing other equipped
	/// entries.
	/// </summary>
	public static void SetEquipStatus(int type, int equipIndex, int sta) { //type:0 bow; 1 arrow; 2 parts
		if (type == 1) {//arrow
			if (equipIndex < 0 || equipIndex >= Var.MAX_ARROWTYPE_COUNT)
				return;
			statusArrow[equipIndex] = sta;
			PlayerPrefs.SetInt("BuyArrow" + equipIndex, sta);
		} else if (type == 2) {//parts
			if (equipIndex < 0 || equipIndex >= Var.MAX_PARTS_COUNT)
				return;
			statusParts[equipIndex] = sta;
			PlayerPrefs.SetInt("BuyPart" + equipIndex, sta);
		}
	}
	
	/// <summary>
	/// Type 3 is characters. Coins are deducted only when coins is above 0, after the item state
	/// has changed.
	/// </summary>
	public static void ShoppingBuy(int type, int index, int coins) { //type:0 bow; 1 arrow; 2 parts
		if (type == 0) {
			if (index < 0 || index >= Var.MAX_BOWTYPE_COUNT) //only 5 bows
				return;
			// A bow already owned returns early, before any coins are deducted.
			if (statusBow[index])
				return;
			statusBow[index] = true;
			PlayerPrefs.SetInt("BuyBow" + index, 1);
		} else if (type == 1) {
			if (index < 0 || index >= Var.MAX_ARROWTYPE_COUNT) //only 5 arrows
				return;
			// A paid buy marks the arrow as owned (1); a buy with no cost equips it (2) and
			// unequips any other equipped arrow.
			if (coins > 0)
				statusArrow[index] = 1;
			else
				statusArrow[index] = 2;
			Debug.Log("---- status: " + statusArrow[index]);
			if (statusArrow[index] >= 2) {
				for (int j=0; j<Var.MAX_ARROWTYPE_COUNT; j++) {
					if (j != index && statusArrow[j] == 2) {
						statusArrow[j] = 1;
						PlayerPrefs.SetInt("BuyArrow" + j, 1);
					}
				}
			}	
			PlayerPrefs.SetInt("BuyArrow" + index, statusArrow[index]);
		} else if (type == 2) { 
			if (index < 0 || index >= Var.MAX_PARTS_COUNT) //only 4 parts, but with 2 spacial part
				return;
			// Parts stack: the first buy gives 1 and the second gives 2, which equips a particle
			// part.
			statusParts[index] ++;
			PlayerPrefs.SetInt("BuyPart" + index, statusParts[index]);
			if (statusParts[index] >= 2) {
				if (index == Var.EQUIP_PARTICLE_A_INDEX || index == Var.EQUIP_PARTICLE_B_INDEX || index == Var.EQUIP_PARTICLE_C_INDEX) {
					// Every slot from the A particle index to the end counts as a particle slot;
					// others at 2 or more are dropped back to 1.
					for (int j=Var.EQUIP_PARTICLE_A_INDEX; j<Var.MAX_PARTS_COUNT; j++) {
						if (j != index && statusParts[j] >= 2) {
							statusParts[j] = 1;
							PlayerPrefs.SetInt("BuyPart" + j, 1);
						}
					}
				}
			}
		} else if (type == 3) {
			if (index < 0 || index >= Var.MAX_CHARACTER_COUNT) //only 2 Characters
				return;
			statusCharacter[index] = true;
			PlayerPrefs.SetInt("BuyCharacter" + index, 1);
		}
		
		if (coins > 0) {
			userCoins -= coins;
			saveCoins();
		}
	}
	
	public static void SetArrowUsed(int arrowIndex) {
		if (arrowIndex < 0 || arrowIndex >= Var.MAX_ARROWTYPE_COUNT) //only 5 arrows
			return;
		// Setting 0 marks the arrow as not owned.
		statusArrow[arrowIndex] = 0;
		PlayerPrefs.SetInt("BuyArrow" + arrowIndex, 0);
	}
	
	public static int GetArrowIndex() {
		for (int j=0; j<Var.MAX_ARROWTYPE_COUNT; j++) {
			if (statusArrow[j] >= 2)
				return j;
		}
		// With no arrow at 2, the default arrow 0 is returned.
		return 0;
	}
	
	public static int GetParticleEquip() {
		for (int j = Var.EQUIP_PARTICLE_A_INDEX; j<Var.MAX_PARTS_COUNT; j++) {
			if (statusParts[j] >= 2)
				return j;
		}
		// -1 means no particle part is equipped.
		return -1;
	}

	public static int GetBowEquipIndex() {
		return defaultBow;
	}
	
	public static int GetCharacterIndex() {
		return defaultCharacter;
	}
	
	/// <summary>
	/// These getters skip init and bounds checks; an out-of-range index throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static int GetArrowStatus(int index) {
		return statusArrow[index];
	}
	
	public static int GetPartsStatus(int index) {
		return statusParts[index];
	}
	
	public static bool GetCharacterStatus(int index) {
		return statusCharacter[index];
	}
	
	public static bool GetBowsBuyStatus(int bowIndex) {
		return statusBow[bowIndex];
	}
	
	/// <summary>
	/// Returns the equipped index after the call: the old one if the in-range item is not owned,
	/// and 0 for types other than 0 and 3, which change nothing.
	/// </summary>
	public static int SetShopEquip(int type, int index) {
		if (type == 0) {
			if (index >= 0 && index < Var.MAX_BOWTYPE_COUNT && !statusBow[index])
				return defaultBow;
			defaultBow = index;
			PlayerPrefs.SetInt("BowDefault", defaultBow);
			return defaultBow;
		} else if (type == 3) {
			if (index >= 0 && index < Var.MAX_CHARACTER_COUNT && !statusCharacter[index])
				return defaultCharacter;
			defaultCharacter = index;
			PlayerPrefs.SetInt("CharacterDefault", defaultCharacter);
			return defaultCharacter;
		}
		return 0;
	}

	/// <summary>
	/// Adds a delta and persists it, whereas saveCoins below only persists the current value.
	/// </summary>
	public static void SaveCoins(int coins) {
		if (!initiliazed)
			init();
		userCoins += coins;
		PlayerPrefs.SetInt("UserCoins", userCoins);
	}
	
	public static int GetUserCoins() {
		if (!initiliazed)
			init();
		return userCoins;
	}
	
	public static void saveCoins() {
		if (!initiliazed)
			init();
		PlayerPrefs.SetInt("UserCoins", userCoins);
	}

	public static void DifficultyLevelSave() {
		PlayerPrefs.SetInt("VSDifficultyLevel", VSDifficultyLevel);
	}
	
	public static int DifficultyGet() {
		if (!initiliazed)
			init();
		return VSDifficultyLevel;
	}	

	/// <summary>
	/// Wraps around: 4+1 gives 0 and 0-1 gives 4.
	/// </summary>
	public static int DifficultyLevelChange(int ratio) {
		VSDifficultyLevel += ratio;
		if (VSDifficultyLevel < VS_DIFFICULTY_MIN_LEVEL)
			VSDifficultyLevel = VS_DIFFICULTY_MAX_LEVEL;
		if (VSDifficultyLevel > VS_DIFFICULTY_MAX_LEVEL)
			VSDifficultyLevel = VS_DIFFICULTY_MIN_LEVEL;
		DifficultyLevelSave();
		return VSDifficultyLevel;
	}
	
	public static int GetLevelSmallUnlockCount(int levelBig) {
		return PlayerPrefs.GetInt("LevelCount" + levelBig, 0);
	}
	
	public static int GetLevelSmallStarCount(int levelBig, int levelSmall) {
		// The key packs both levels as big*100+small, e.g. 2 and 10 give "StarCount210"; keys are
		// distinct only while small is below 100.
		return PlayerPrefs.GetInt("StarCount" + (levelBig*100 + levelSmall), 0);
	}
	
	public static void SetLevelSmallStarCount(int levelBig, int levelSmall, int starCount) {
		int current = GetLevelSmallStarCount(levelBig, levelSmall);
		// Only a better star count is saved.
		if (current < starCount)
			PlayerPrefs.SetInt("StarCount" + (levelBig*100 + levelSmall), starCount);
	}
	
	public static int GetLevelSmallStarCountTotal(int levelBig) {
		int ret = 0;
		for (int j=0; j<Var.MAX_LEVEL_SMALL_COUNT; j++)
			ret += GetLevelSmallStarCount(levelBig, j);
		return ret;
	}

	/// <summary>
	/// Unlocks one more level only when the finished level is the last one unlocked or beyond. With
	/// a count of 3, finishing level 3 gives 4, while replaying level 1 changes nothing.
	/// </summary>
	public static void SetLevelSmallUnlockCount(int levelBig, int levelId) {
		int unlockedCount = GetLevelSmallUnlockCount(levelBig);
		if (unlockedCount > levelId)
			return;
		unlockedCount ++;
		PlayerPrefs.SetInt("LevelCount" + levelBig, unlockedCount);
	}
	
	public static void SetLevelHighestScore(int levelBig, int levelSmall, int score) {
		// Unlike the star count, this overwrites the stored score without comparing.
		PlayerPrefs.SetInt("Score" + (levelBig*100 + levelSmall), score);
	}
	
	public static int GetLevelHighestScore(int levelBig, int levelSmall) {
		return PlayerPrefs.GetInt("Score" + (levelBig*100 + levelSmall), 0);
	}
	
	public static bool GetLevelBigLockStatus(int levelBig) {
		// True only after SetLevelBigLockStatus has stored 1 for this level.
		return PlayerPrefs.GetInt("LevelBig" + levelBig, 0) == 1;
	}
	
	public static void SetLevelBigLockStatus(int levelBig) {
		PlayerPrefs.SetInt("LevelBig" + levelBig, 1);
	}
}
