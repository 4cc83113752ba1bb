/*
 * Tag names kept as constants for comparing against GameObject tags.
 */
using UnityEngine;

public class Tags {
	
	public const string target = "Target";
	public const string arrow = "Arrow";
}
