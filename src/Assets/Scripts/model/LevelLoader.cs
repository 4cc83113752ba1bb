/*
 * Parses three CSV text resources into static level tables: challenge levels, per-level VS ranges,
 * and the main levels laid out as a big-by-small grid. LoadLevels must run before the getters
 * return filled entries, and the levelLoaded flag lets it run only once. Both getters fall back to
 * index 0 on out-of-range input instead of throwing.
 */
using System.Globalization;
using UnityEngine;

public class LevelLoader
{

	public const int MAP_TYPE_NORMAL = 0;

	public const int MAP_TYPE_REWARD = 1;

	public const int TARGET_TYPE_STATIC = 0;
	public const int TARGET_TYPE_DYNAMIC = 1;

	/// <summary>
	/// Set before parsing starts, so a call that fails partway is not retried by later calls.
	/// </summary>
	static bool levelLoaded = false;
	static DataLevel[,] datas = new DataLevel[Var.MAX_LEVEL_BIG_COUNT, Var.MAX_LEVEL_SMALL_COUNT];
	static DataLevel[] challengeLevel = new DataLevel[Var.MAX_VS_LEVEL_COUNT];

	/// <summary>
	/// Holds seven min and max pairs per VS level, filled from the vs resource.
	/// </summary>
	public static float[,] VsMin = new float[Var.MAX_VS_LEVEL_COUNT, 7];
	public static float[,] VsMax = new float[Var.MAX_VS_LEVEL_COUNT, 7];
	
	/// <summary>
	/// Each index is checked on its own, so (5, 99) with 99 out of range reads [5, 0]. Entries stay
	/// at their default until LoadLevels fills them.
	/// </summary>
	public static DataLevel getLevel(int levelBig, int levelSmall)
	{
		Debug.Log("get level levelBig:" + levelBig + " levelSmall:" + levelSmall);
		if (levelBig < 0 || levelBig >= Var.MAX_LEVEL_BIG_COUNT)
		{
			levelBig = 0;
		}
		if (levelSmall < 0 || levelSmall >= Var.MAX_LEVEL_SMALL_COUNT)
		{
			levelSmall = 0;
		}
		
		return datas[levelBig, levelSmall];
	}
	
	public static DataLevel GetChallengeLevel(int oppoIndex)
	{
		Debug.Log("get challenge level:  " + oppoIndex);
		// An out-of-range opponent index returns the first challenge level.
		if (oppoIndex < 0 || oppoIndex >= Var.MAX_VS_LEVEL_COUNT)
		{
			return challengeLevel[0];
		}

		return challengeLevel[oppoIndex];
	}

	public static void LoadLevels()
	{
		Debug.Log ("level data loaded?" + levelLoaded);
		
		if (levelLoaded)
		{
			return;
		}

		levelLoaded = true;

		TextAsset textAsset = Resources.Load("challenge", typeof(TextAsset)) as TextAsset;
		
		Debug.Log(textAsset.text);
		string[] sv1 = textAsset.text.Split('\n');

		// Dropping the last piece assumes the file ends with a newline. If no newline splits the
		// text, the code retries on carriage return to handle CR-only files.
		int lenghtLevel = sv1.Length - 1;

		if (lenghtLevel <= 0)
		{
			sv1 = textAsset.text.Split('\r');
			lenghtLevel = sv1.Length - 1;
		}
		
		string[][] sv = new string[lenghtLevel][];
		
		
		Debug.Log("level load:  " + lenghtLevel);
		
		// Row 0 is a header and is skipped, and row i fills challengeLevel[i - 1]. For text
		// h\na\nb\n the split gives 4 pieces, lenghtLevel is 3, and rows 1 and 2 are parsed.
		for (int i = 1; i < lenghtLevel; i++)
		{
			sv[i] = sv1[i].Split(',');
			
			
			challengeLevel[i - 1] = new DataLevel();
			// Challenge levels do not read columns 0 and 9 to 12.
			challengeLevel[i - 1].scoreTarget = int.Parse(sv[i][1]);
			challengeLevel[i - 1].arrowCount = int.Parse(sv[i][2]);
			// Decimals are parsed with invariant culture so that a dot parses regardless of device
			// locale.
			challengeLevel[i - 1].airSpeedMin = float.Parse(sv[i][3], CultureInfo.InvariantCulture);
			challengeLevel[i - 1].airSpeedMax = float.Parse(sv[i][4], CultureInfo.InvariantCulture);
			challengeLevel[i - 1].targetType = int.Parse(sv[i][5]);
			challengeLevel[i - 1].targetPosX = float.Parse(sv[i][6], CultureInfo.InvariantCulture);
			challengeLevel[i - 1].targetPosY = float.Parse(sv[i][7], CultureInfo.InvariantCulture);
			challengeLevel[i - 1].targetMoveSpeedX = float.Parse(sv[i][8], CultureInfo.InvariantCulture);
			challengeLevel[i - 1].mapType = int.Parse(sv[i][13]);
			challengeLevel[i - 1].coinReward = int.Parse(sv[i][14]);

		}
		
		
		///////// VS
		TextAsset textAsset2 = Resources.Load("vs", typeof(TextAsset)) as TextAsset;
		
		Debug.Log(textAsset2.text);
		string[] sv1c = textAsset2.text.Split('\n');
		
		int lenghtVs = sv1c.Length - 1;

		if (lenghtVs <= 0)
		{
			sv1c = textAsset2.text.Split('\r');
			lenghtVs = sv1c.Length - 1;
		}
		
		string[][] svc = new string[lenghtVs][];
		
		for (int i = 1; i < lenghtVs; i++)
		{
			svc[i] = sv1c[i].Split(',');
			
			
			// Columns 2 to 15 hold seven min/max pairs. startIndex advances only after each max,
			// so columns 2 and 3 go to slot 0 and columns 14 and 15 go to slot 6.
			int startIndex = 0;
			VsMin[i - 1, startIndex] = float.Parse(svc[i][2], CultureInfo.InvariantCulture);
			VsMax[i - 1,startIndex++] = float.Parse(svc[i][3], CultureInfo.InvariantCulture);
			VsMin[i - 1,startIndex] = float.Parse(svc[i][4], CultureInfo.InvariantCulture);
			VsMax[i - 1,startIndex++] = float.Parse(svc[i][5], CultureInfo.InvariantCulture);
			VsMin[i - 1,startIndex] = float.Parse(svc[i][6], CultureInfo.InvariantCulture);
			VsMax[i - 1,startIndex++] = float.Parse(svc[i][7], CultureInfo.InvariantCulture);
			VsMin[i - 1,startIndex] = float.Parse(svc[i][8], CultureInfo.InvariantCulture);
			VsMax[i - 1,startIndex++] = float.Parse(svc[i][9], CultureInfo.InvariantCulture);
			VsMin[i - 1,startIndex] = float.Parse(svc[i][10], CultureInfo.InvariantCulture);
			VsMax[i - 1,startIndex++] = float.Parse(svc[i][11], CultureInfo.InvariantCulture);
			VsMin[i - 1,startIndex] = float.Parse(svc[i][12], CultureInfo.InvariantCulture);
			VsMax[i - 1,startIndex++] = float.Parse(svc[i][13], CultureInfo.InvariantCulture);
			VsMin[i - 1,startIndex] = float.Parse(svc[i][14], CultureInfo.InvariantCulture);
			VsMax[i - 1,startIndex++] = float.Parse(svc[i][15], CultureInfo.InvariantCulture);
		}
		
		
		TextAsset textAsset1 = Resources.Load("level", typeof(TextAsset)) as TextAsset;
		
		Debug.Log(textAsset1.text);
		string[] sv1b = textAsset1.text.Split('\n');
		
		int lenght = sv1b.Length - 1;
		
		if (lenght <= 0)
		{
			sv1b = textAsset1.text.Split('\r');
			lenght = sv1b.Length - 1;
		}

		string[][] svb = new string[lenght][];

		for (int i = 1; i < lenght; i++)
		{
			svb[i] = sv1b[i].Split(',');
			// Column 0 is a 1-based running level number, split into a big and a small index. If
			// MAX_LEVEL_SMALL_COUNT were 10, level 23 would become total 22, big 2, small 2.
			int levelTotal = int.Parse(svb[i][0]) - 1;
			int levelBig = levelTotal / Var.MAX_LEVEL_SMALL_COUNT;
			int levelSmall = levelTotal % Var.MAX_LEVEL_SMALL_COUNT;
			
			
			datas[levelBig,levelSmall] = new DataLevel();
			datas[levelBig,levelSmall].scoreTarget = int.Parse(svb[i][1]);
			datas[levelBig,levelSmall].target9Count = int.Parse(svb[i][2]);
			datas[levelBig,levelSmall].target10Count = int.Parse(svb[i][3]);
			datas[levelBig,levelSmall].bullEyeCount = int.Parse(svb[i][4]);
			datas[levelBig,levelSmall].missCount = int.Parse(svb[i][5]);
			datas[levelBig,levelSmall].arrowCount = int.Parse(svb[i][6]);
			datas[levelBig,levelSmall].airSpeedMin = float.Parse(svb[i][7], CultureInfo.InvariantCulture);
			datas[levelBig,levelSmall].airSpeedMax = float.Parse(svb[i][8], CultureInfo.InvariantCulture);
			datas[levelBig,levelSmall].targetType = int.Parse(svb[i][9]);
			datas[levelBig,levelSmall].targetPosX = float.Parse(svb[i][10], CultureInfo.InvariantCulture);
			datas[levelBig,levelSmall].targetPosY = float.Parse(svb[i][11], CultureInfo.InvariantCulture);
			datas[levelBig,levelSmall].targetMoveSpeedX = float.Parse(svb[i][12], CultureInfo.InvariantCulture);
			datas[levelBig,levelSmall].mapType = int.Parse(svb[i][13]);
			datas[levelBig,levelSmall].coinReward = int.Parse(svb[i][14]);
			datas[levelBig,levelSmall].arrowCountMax = int.Parse(svb[i][15]);
			datas[levelBig,levelSmall].scoreTargetMax = int.Parse(svb[i][16]);

			// Non-reward levels are expected to have exactly two of the four goal counts positive.
			// Other rows are only logged with their indices, not rejected.
			if (datas[levelBig,levelSmall].mapType != MAP_TYPE_REWARD)
			{
				int count = 0;
				if (datas[levelBig,levelSmall].target9Count > 0)
				{
					count ++;
				}
				if (datas[levelBig,levelSmall].target10Count > 0)
				{
					count ++;
				}
				if (datas[levelBig,levelSmall].bullEyeCount > 0)
				{
					count ++;
				}
				if (datas[levelBig,levelSmall].missCount > 0)
				{
					count ++;
				}

				if (count != 2)
				{
					Debug.Log("!!!! " + levelBig + "  " + levelSmall);
				}
			}
		}
	}
}
