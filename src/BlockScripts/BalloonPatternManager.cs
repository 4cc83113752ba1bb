/*
 * Lays out up to nine balloons in a 3x3 grid. A shot pops the nearest active balloon within
 * balloonRadius of the arrow's end point and reports that balloon's color to PlayerAiming. When
 * the array is empty the balloons are taken from the children, so either public method can be
 * called first.
 */
using UnityEngine;

public class BalloonPatternManager : MonoBehaviour {
	public PlayerAiming playerAiming;
	// The 9 balloons, row by row from the top left; the children when not set.
	public GameObject[] balloons;
	// 0: 5 coins, 1: 2 coins, 2: 1 coin.
	public int[] balloonColors = new int[] {2, 1, 2, 1, 0, 1, 2, 1, 2};
	public float balloonSpacing = 0.3f;
	public float balloonRadius = 0.15f;
	
	private void FindBalloons() {
		if (balloons != null && balloons.Length > 0) {
			return;
		}
		// Children beyond the ninth are ignored.
		int count = Mathf.Min(transform.childCount, 9);
		balloons = new GameObject[count];
		for (int i = 0; i < count; i++) {
			balloons[i] = transform.GetChild(i).gameObject;
		}
	}
	
	public void InitPattern() {
		FindBalloons();
		for (int i = 0; i < balloons.Length; i++) {
			// Index i goes to column i % 3 and row i / 3, centered on the middle balloon. For
			// example, i = 0 sits at (-spacing, +spacing), i = 4 at (0, 0) and i = 8 at (+spacing,
			// -spacing).
			balloons[i].transform.localPosition = new Vector3((i % 3 - 1) * balloonSpacing, (1 - i / 3) * balloonSpacing, 0);
			balloons[i].SetActiveRecursively(true);
		}
	}
	
	public bool ShootBalloon() {
		FindBalloons();
		Vector3 end = playerAiming.GetFlyingEndPosition();
		int hit = -1;
		// Because the search starts at the radius, only balloons inside it can be hit. When two
		// distances are equal, the later index wins because the test uses <=.
		float nearest = balloonRadius;
		for (int i = 0; i < balloons.Length; i++) {
			// Popped balloons stay inactive until InitPattern runs again, so one balloon cannot be
			// hit twice.
			if (!balloons[i].active) {
				continue;
			}
			float distance = Vector3.Distance(balloons[i].transform.position, end);
			if (distance <= nearest) {
				nearest = distance;
				hit = i;
			}
		}
		if (hit < 0) {
			Debug.Log("balloon missed: " + end);
			return false;
		}
		balloons[hit].SetActiveRecursively(false);
		// Balloons past the end of the color table count as color 2.
		int color = hit < balloonColors.Length ? balloonColors[hit] : 2;
		Debug.Log("balloon hit: " + hit + " color: " + color);
		playerAiming.BalloonShoot(color);
		return true;
	}
}
