/*
 * Bobs one tutorial arrow at a time, switching to the next one every second and wrapping around at
 * the end.
 */
using UnityEngine;


public class TutorialArrowMove:MonoBehaviour{
	
	public GameObject[] arrows;
	public int index;
	
	private float timer;
	private Vector3 initPos;
	
	private const float TIMELENGTH = 1.0f;
	
	private Vector3[] initArrowPos;
	
	private void Awake(){
		// Rest positions are captured once, so the bobbing is measured from these positions and
		// never drifts; OnEnable needs at least one arrow.
		initArrowPos = new Vector3[arrows.Length];
		for(int i = 0; i < arrows.Length; i ++){
			initArrowPos[i] = arrows[i].transform.localPosition;
		}
	}
	
	
	private void OnEnable(){
		timer = 0.0f;
		index = 0;
		initPos = initArrowPos[0];
	}
	
	
	private void Update(){
		timer += Time.deltaTime;
		if(timer > TIMELENGTH){
			timer = 0.0f;
			index ++;
			index %= arrows.Length;
			
			if(index >= 0 && index < arrows.Length){
				initPos = initArrowPos[index];
			}
			
		}
		
		if(index >= 0 && index < arrows.Length){
			// Offset is 5·sin(5π·t), so the arrow makes 2.5 swings a second of at most 5 units. At
			// t=1 the sine is near 0, so each arrow is left close to its rest height when the next
			// one takes over.
			arrows[index].transform.localPosition = new Vector3(arrows[index].transform.localPosition.x, initPos.y + 5 * Mathf.Sin(5.0f * Mathf.PI * timer/TIMELENGTH), arrows[index].transform.localPosition.z);
		}
		
		
		
	}
	
	
	
	
}
