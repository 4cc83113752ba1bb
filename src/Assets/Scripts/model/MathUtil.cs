/*
 * Static numeric helpers for remapping ranges, random values, component-wise interpolation and
 * wrapping angles by whole turns.
 */
using UnityEngine;

public class MathUtil
{
	
	public static float ClampScale(float ratio, float starta, float enda, float startb, float endb)
	{
		
		if (starta < enda)
		{
			ratio = Mathf.Clamp(ratio, starta, enda);
		}
		else
		{
			ratio = Mathf.Clamp(ratio, enda, starta);
		}
		
		// Normalizes the clamped value to 0..1 along starta to enda, then maps it onto
		// startb..endb; e.g. 5 in 0..10 mapped to 100..200 gives 150.
		ratio = (ratio - starta) / (enda - starta);
		
		return (startb + (ratio * (endb - startb)));
	}
	
	public static float RandomRange(float min, float max)
	{
		return min + Random.value * (max - min);
	}
	
	public static Quaternion LerpX(Quaternion aa, Quaternion bb, float ratio)
	{
		// Interpolates each component separately, so the result is not renormalized.
		return new Quaternion
		{
			x = aa.x + ((bb.x - aa.x) * ratio),
			y = aa.y + ((bb.y - aa.y) * ratio),
			z = aa.z + ((bb.z - aa.z) * ratio),
			w = aa.w + ((bb.w - aa.w) * ratio)
		};
	}
	
	public static float ClampAngle(float angle, float angleMin, float angleMax)
	{
		// Shifts by whole turns of 360; e.g. 400 with range -180..180 becomes 40.
		for (; angle > angleMax; angle -= 360);
		for (; angle < angleMin; angle += 360);
		
		return angle;
	}
	
	
	public static Vector3 LerpX(Vector3 aa, Vector3 bb, float ratio)
	{
		return new Vector3
		{
			x = aa.x + ((bb.x - aa.x) * ratio),
			y = aa.y + ((bb.y - aa.y) * ratio),
			z = aa.z + ((bb.z - aa.z) * ratio)
		};
	}

}
