/*
 * Holds game-wide settings as public constants and static fields of one class: analytics event
 * codes, item and level counts, equipment slot indices, prices, stats and display text. Shop data
 * is kept as parallel arrays, where one index picks the same item in its price, stat, name and
 * description tables. An entry added to one table therefore needs a matching entry at the same
 * position in the others. Const members are fixed at compile time. The static fields can be
 * reassigned at runtime, and every reader shares them.
 */
using UnityEngine;

public class Var
{
	//Events for Analytics
	public const int ENENT_DAILY_LOGIN = 0;
	/// <summary>
	/// The daily login and on-sale purchase codes sit below 50, which is the base of the common
	/// button events that follow.
	/// </summary>
	public const int EVENT_ONSALE_BUY = 41;
	
	//Event_Common = 50
	public const int EVENT_BUTTON_RATE = 50;
	public const int EVENT_BUTTON_HELP = 51;
	
	//Event_PlayTime = 100
	public const int EVENT_LEVEL_CLICK = 100;
	/// <summary>
	/// The level bases are spaced 200 apart. That is more than the 120 levels that
	/// MAX_LEVEL_BIG_COUNT times MAX_LEVEL_SMALL_COUNT gives (4 × 30), so any base plus a value
	/// from 0 to 199 stays below the next base.
	/// </summary>
	public const int EVENT_LEVEL_COMPLETE = 300;
	public const int EVENT_LEVEL_STAR1 = 500;
	public const int EVENT_LEVEL_STAR2 = 700;
	public const int EVENT_LEVEL_STAR3 = 900;
	public const int EVENT_LEVEL_FULLSCORE = 1100;
	public const int EVENT_LEVEL_BUY_ONE_MORE = 5000;
	
	/// <summary>
	/// Challenge codes step by 10 from 2000, more than the MAX_VS_LEVEL_COUNT of 5, so a base plus
	/// any value from 0 to 9 stays below the next base.
	/// </summary>
	public const int EVENT_CHALLENGE_CLICK = 2000;
	public const int EVENT_CHALLENGE_COMPLETE = 2010;
	public const int EVENT_CHALLENGE_BUY_ONE_MORE = 2020;

	//Event_Purchase = 3000
	public const int EVENT_PURCHASE = 3000;
	/// <summary>
	/// Shop codes step by 10 from 3010, wider than the largest item count here (6 parts or
	/// packages).
	/// </summary>
	public const int EVNET_SHOP_BOW = 3010;
	public const int EVNET_SHOP_ARROW = 3020;
	public const int EVENT_SHOP_CHARACTER = 3030;
	public const int EVENT_SHOP_PARTS = 3040;
	
	public const int EVENT_BUY_0 = 4000;
	public const int EVENT_BUY_1 = 4001;
	
	public const int MAX_VS_LEVEL_COUNT = 5;
	public const int MAX_ONSALE_BUY_COUNT = 1;
	//Special Objects
	public const int ONSALE_BOW_INDEX = 2;
	
	//Level Pages and Star Count
	[HideInInspector]
	public static int[] LEVEL_PASS_STAR_COUNT = new int[]{0, 50, 60, 65};
	/// <summary>
	/// Matches the four entries of LEVEL_PASS_STAR_COUNT, unlockCoins and sceneNames, where the
	/// first page's entries are 0 stars and 0 coins.
	/// </summary>
	public const int MAX_LEVEL_BIG_COUNT = 4;
	public const int MAX_LEVEL_SMALL_COUNT = 30;
	public const int LEVEL_STAR_TOTAL = 75;

	//Item
	public const int MAX_BOWTYPE_COUNT = 5;
	public const int MAX_ARROWTYPE_COUNT = 5;
	/// <summary>
	/// Matches the six entries of arrowPackagePrices. MAX_PARTS_COUNT likewise matches partsPrices,
	/// partNames and partDesp.
	/// </summary>
	public const int MAX_PACKAGE_COUNT = 6;
	public const int MAX_PARTS_COUNT = 6;
	public const int MAX_CHARACTER_COUNT = 2;

	public const int BUTTON_BOW = 0;
	public const int BUTTON_ARROW = 1;
	public const int BUTTON_PART = 2;
	public const int BUTTON_CHARACTER = 3;
	
	//Warnning IDs
	public const int WARN_BUY_NAVIGATOR = 0;
	public const int WARN_BUY_STABILISER= 1;
	public const int WARN_TUTORIAL_OVER= 2;
	public const int WARN_DISTANCE_PROBLEM = 3;
	public const int WARN_UNLOCK_LEVEL = 4;
	
	
	//Equipment Index
	public const int EQUIP_ARROW_PACKAGE_INDEX = 0;
	/// <summary>
	/// These six slot indices line up by position with partNames: 0 Quiver, 1 Bow sight, 2
	/// Stabilisers, then the three particle effects at 3 to 5.
	/// </summary>
	public const int EQUIP_NAVIGATOR_INDEX = 1;
	public const int EQUIP_STABILITY_INDEX = 2;
	public const int EQUIP_PARTICLE_A_INDEX = 3;
	public const int EQUIP_PARTICLE_B_INDEX = 4;
	public const int EQUIP_PARTICLE_C_INDEX = 5;
	
	public const int VS_UNLOCK_LEVEL = 9;
	public const int RATE_LEVEL = 4;
	
	/// <summary>
	/// This is static rather than const, so it can be changed while the game runs, and each use
	/// reads the current value.
	/// </summary>
	public static int BUY_COIN_COST = 1000;
	public static int BUY_ARROW_COUNT = 1;
	
	public static float DIALOG_DISMISS_DURATION = 0.2f;
	/// <summary>
	/// 0.01 seconds longer than DIALOG_DISMISS_DURATION.
	/// </summary>
	public static float DIALOG_DISMISS_DURATIONX = 0.21f;
	public static float DIALOG_STARTUP_DURATION = 0.2f;
	
	//Level Unlock
	public static int[] unlockCoins = 
	{
		0, 20000, 40000, 60000	
	};
	
	//Daily Bonus-------------------------------------
	public static int[] dailyReward = 
	{
		100, 125, 150, 175, 205, 235, 300
	};
	
	//Shop Item-------------------------------------
	//Coins============================================
	public static string[] coinStrings= 
	{
		"$1.99", "$4.99", "$9.99", "$19.99", "$49.99", "$99.99"
	};
	/// <summary>
	/// coinStrings, coinDesp, coinPrices and coinCount are parallel six-entry tables. For example,
	/// index 0 pairs the label "$1.99", the text "A Few Coins", the price 1.99f and 5000 coins.
	/// </summary>
	public static string[] coinDesp = 
	{
		"A Few Coins", "Some Coins", "Many Coins", "Small Pile of Coins", "Large Pile of Coins", "Piles of Coins"
	};
	/// <summary>
	/// A float cannot hold values such as 1.99 exactly, so these prices differ very slightly from
	/// the text in coinStrings.
	/// </summary>
	public static float[] coinPrices = 
	{
		1.99f, 4.99f, 9.99f, 19.99f, 49.99f, 99.99f	
	};
	/// <summary>
	/// Coins per dollar rise with the pack size: 5000 / 1.99 is about 2513, while 350000 / 99.99 is
	/// about 3500.
	/// </summary>
	public static int[] coinCount = 
	{
		5000, 13000, 30000, 65000, 170000, 350000		
	};
	
	//Bow===============================================
	public static int[] bowPrices = 
	{
		0, 2000, 12000, 25000,40000
	};
	/// <summary>
	/// bowStabilityProgress holds these values divided by 5, so stability 3 gives 0.6 and 5 gives
	/// 1.0.
	/// </summary>
	public static int[] bowStability = 
	{
		1, 2, 3, 4, 5
	};
	/// <summary>
	/// For the five bows, bowDistanceProgress is this value divided by 100, so 55 gives 0.55.
	/// </summary>
	public static int[] bowDistance = 
	{
		30, 40, 50, 55, 60,60
	};
	public static float[] bowDistanceProgress =
	{
		0.3f, 0.4f, 0.5f, 0.55f,0.6f
	};
	public static float[] bowStabilityProgress = 
	{
		0.2f, 0.4f, 0.6f, 0.8f, 1.0f
	};
	
	//Arrow=============================================
	public static int[] arrowPrices = 
	{
		0, 500, 1000, 1500, 2000
	};
	/// <summary>
	/// These values match the wind reductions written in arrowDesp (-1, -2, -3, -5).
	/// arrowStabilityProgress divides them by 5, so 5 gives 1.0.
	/// </summary>
	public static int[] arrowStability = 
	{
		0, 1, 2, 3, 5
	};
	public static float[] arrowStabilityProgress = 
	{
		0.0f, 0.2f, 0.4f, 0.6f, 1.0f
	};
	
	//Parts============================================
	public static int[] partsPrices = 
	{
		0, 1000, 500, 3000, 4000, 5000
	};
	
	//Package===========================================
	public static int[] arrowPackagePrices = 
	{
		0, 1000, 3000, 5000, 8000, 20000
	};
	
	//Character=========================================
	public static int[] characterPrices = 
	{
		0, 20000
	};
	
	//Name & Descriptions
	public static string[] sceneNames =
	{
		"PINE FOREST", "ARCHERY FIELD", "DEADLY DESERT", "RAIN FOREST" 	
	};
	
	public static string[] vsOppoNames =
	{
		"GALIAZZO", "SIMON", "TOMI", "JAY", "JUSTIN"	
	};
	
	/// <summary>
	/// Same opponents in the same order as vsOppoNames, written in mixed case.
	/// </summary>
	public static string[] vsOppoNamesX =
	{
		"Galiazzo", "Simon", "Tomi", "Jay", "Justin"	
	};
	
	public static string[] tutorialText = 
	{
		"Touch the Screen", "Touch the screen, and move to aim", "Release to shoot"
	};
	
	/// <summary>
	/// Five names in the same order as bowDesp, bowPrices and the bow stat tables.
	/// </summary>
	public static string[] bowNames =
	{
		"Aluminum composite", "Golden recurve",
		"Alloy composite", "Carbon composite","Golden composite"
	};
	
	//Bow Descriptions
	public static string[] bowDesp = 
	{
		"Entry-level Bow\n\nIt is made of lightweight material with less power and stability\n\n[ff8800]Easy to learn but hard to get high score[-]\n\n[00ff00]Available: Permanent[-]",
		
		"Newbie-level bow\n\nGold is added to make it more powerful and stable " +
		"\n\n[ff8800]Easy to learn but hard to get high score[-]\n\n[00ff00]Available: Permanent",
		
		"Foundation-level bow\n\nIt is made of multicomponent alloys to make it lighter and more powerful." +
		" The power and stability have improved a lot.\n\n[ff8800]A little hard to learn, but easier to get high score[-]\n\n" +
		"[00ff00]Available: Permanent[-]",
		
		"Advanced-level bow\n\nCarbon is added to make it lighter and more powerful. The power and stability have improved a lot." +
		"\n\n[ff8800]A little hard to learn, but easy to get high score[-]\n\n[00ff00]Available: Permanent[-]",
		
		"Master-level bow\n\nIt is made of the mixture of gold and alloy to make it lighter and powerful. The power and stability reached its maximum." +
		"\n\n[ff8800]Very hard to learn, but very easy to get high score[-]\n\n[00ff00]Available: Permanent [-]"
	};
	
	//Arrow Names
	public static string[] arrowNames = 
	{
		"Black bamboo", "Mulberry wood", "Elmwood", "Alloy arrow" , "Carbon"
	};
	
	/// <summary>
	/// Text inside [rrggbb] ... [-] is NGUI color markup, so the function and availability lines
	/// show in color.
	/// </summary>
	public static string[] arrowDesp = 
	{
		"It is prone to be affected by the wind and has poor accuracy due to its poor hardness and light weight" +
		"\n\n[00ff00]Function: None\n\nAvailable: Permanent [-]",
		
		"It is prone to be affected by wind and has poor accuracy, because it is straight, lightweight and warp-proof" +
		"\n\n[00ff00]Function:\nWind speed effects on arrow[-] [ffbb00]-1[-]\n\n[00ff00]Available: 1 round[-]",
		
		"It is hard to be affected by wind and has high accuracy, because it is hard, heavy and warp-proof" +
		"\n\n[00ff00]Function:\nWind speed effects on arrow[-] [ffbb00]-2[-]\n\n[00ff00]Available: 1 Round[-]",
		
		"It is hard to be affected by wind and has higher accuracy, because it is hard, heavy and warp-proof" +
		"\n\n[00ff00]Function:\nWind speed effects on arrow[-] [ffbb00]-3[-]\n\n[00ff00]Available: 1 Round[-]",
		
		"It is hardly to be affected by wind and has the highest accuracy, because it is very hard, heavy, stable and warp-proof" +
		"\n\n[00ff00]Function:\nWind speed effects on arrow[-] [ffbb00]-5[-]\n\n[00ff00]Available: 1 Round[-]"
	};
	
	//Parts Name
	public static string[] partNames = 
	{
		"Quiver", "Bow sight", "Stabilisers", " Flamestrike", "Sky Lighting", "Light of Woods"
	};
	
	/// <summary>
	/// The Quiver entry lists levels 1 to 5, each adding that many initial arrows, for example Lv.3
	/// gives +3.
	/// </summary>
	public static string[] partDesp =
	{
		"Quiver will increase the initial amount of arrows. You can upgrade it with coins.\n\n[00ff00]Function:[-]\n" + 
		"[00ff00]Lv.1: The initial arrow[-] [ffbb00]+1[-]\n" +
		"[00ff00]Lv.2: The initial arrow[-] [ffbb00]+2[-]\n" +
		"[00ff00]Lv.3: The initial arrow[-] [ffbb00]+3[-]\n" +
		"[00ff00]Lv.4: The initial arrow[-] [ffbb00]+4[-]\n" +
		"[00ff00]Lv.5: The initial arrow[-] [ffbb00]+5[-]\n\n[00ff00]Available: Permanent[-]",
		
		"Bow sight will help you shoot the bull's eye,but no longer award extra arrows." +
		"\n\n[00ff00]Function:\nThe score[-] [ffbb00]=10[-]\n\n[00ff00]" +
		"Available: 1 shot[-]",
		
		"Stabiliser will increase the stability of bow while shooting to get higher score." +
		"\n\n[00ff00]Function:\nBow stability [-] [ffbb00]+1[-]\n\n" + 
		"[00ff00]Available: 1 shot[-]",
		
		"Make you full of desire to fight.",
		
		"It looks like boundless blue sky. ",
		
		"It is fresh and full of vitality."
	};
	
	public static string[] characterNames = 
	{
		"JAY", "RIERA"
	};
	
	public static string[] characterDesp = 
	{
		"Jay used to serve in the army. And he aspires to be a professional archer because of the zeal for archery.",
		
		"Riera looks attactive. Her dream is to become a professional archer due to the zeal for archery."
	
	};
}
