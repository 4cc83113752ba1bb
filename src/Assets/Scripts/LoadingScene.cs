/*
 * Bridge scene that waits just over 0.1 seconds of real time, then loads the scene in
 * GameHelper.NEXTSCENE asynchronously.
 */
using UnityEngine;
using System.Collections;

public class LoadingScene : MonoBehaviour {
	
	private bool loaded;
	private float timeStart;
	
	private static bool first = true;
	private void Start(){
		loaded = false;
		timeStart = Time.realtimeSinceStartup;
		
		Debug.Log("first time loading?: " + first);
	}
	
	private void Update(){
		// Forces normal speed in case the previous scene left the game paused.
		Time.timeScale = 1;
		
		float now = Time.realtimeSinceStartup;
		if(now - timeStart > 0.1f && !loaded){
			// The loaded flag makes the load start once, even though Update keeps running.
			loaded = true;
			
			first = false;
			StartCoroutine(Loading(GameHelper.NEXTSCENE));		
		}
	}
	
	
	private IEnumerator Loading(int sceneId){
		yield return new WaitForEndOfFrame();
		Application.LoadLevelAsync(sceneId);
		yield return null;
	}
	
}
