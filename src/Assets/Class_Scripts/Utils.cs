/*
 * Formats numbers as display text: integers with comma thousands separators, seconds as hh:mm:ss,
 * and floats with one truncated decimal. Each static method works only on its argument, with no
 * shared state.
 */
using UnityEngine;

public class Utils
{
	public static string FormatIntToString(int value)
	{
		if(value == 0)
			return "0";
		
		string tmpStr = string.Empty;
		int j = 0;
		// Digits are gathered lowest first, with a comma before the fourth, seventh and later
		// groups; 1234567 builds "765,432,1", which the loop below reverses to "1,234,567".
		while(value > 0)
		{
			if( j != 0 && j % 3 == 0)
				tmpStr += ',';
			
			tmpStr += (value % 10).ToString();
			j ++;
			value /= 10;
		}
		
		string result = string.Empty;
		for(int i = tmpStr.Length - 1; i >= 0; i --)
			result += tmpStr[i];
		return result;
	}
	
	public static string FormatLongToString(long value)
	{
		if(value == 0)
			return "0";
		
		string tmpStr = string.Empty;
		int j = 0;
		while(value > 0)
		{
			if( j != 0 && j % 3 == 0 )
				tmpStr += ',';
			
			tmpStr += (value % 10).ToString();
			j ++;
			value /= 10;
		}
		
		string result = string.Empty;
		for(int i = tmpStr.Length - 1; i >= 0; i --)
			result += tmpStr[i];
		
		return result;
	}
	
	public static string FormatTimeLong(long time)
	{
		string str = string.Empty;
		// 3725 seconds gives hour 1, min 2, sec 5, printed "01:02:05"; hours of 100 or more print
		// all their digits.
		long hour = time / (3600);
		time %= (3600);
		long min = time / 60;
		long sec = time % 60;
		
		if(hour < 10)
			str = str + "0" + hour;
		else
			str = str + hour;
		
		str += ":";
		if(min < 10)
			str = str + "0" + min;
		else
			str = str + min;
		
		str += ':';
		if(sec < 10)
			str = str + "0" + sec;
		else
			str = str + sec;
		return str;
	}
	
	public static string GetFloatString(float x)
	{
		x = Mathf.Abs(x);
		
		int intX = (int)x;
		string intString = string.Empty;
		
		if(intX > 0)
		{
			while(intX > 0)
			{
				intString += (intX % 10).ToString();
				intX /= 10;
			}
			
			string reString = string.Empty;
			for(int i = intString.Length - 1; i >= 0; i --)
				reString += intString[i];
			intString = reString;
		}
		else
			intString += '0';
		
		intString += ".";
		// The fraction is cut to one digit, not rounded: 2.56 gives "2.5".
		intX = (int)((x - (int)x) * 10);
		intString += intX.ToString();
		return intString;
	}
}
