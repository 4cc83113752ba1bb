/*
 * Fades the scene in by drawing GameHelper.sceneFadeIn over the full screen, starting opaque and
 * lowering alpha by 0.05 every frame until it drops below zero.
 */
using UnityEngine;

public class SceneFadeIn : MonoBehaviour
{
	
	Rect rect;
	float alpha;

	void Awake()
	{
		GameHelper.init();
	}
	
	void Start ()
	{
		
		alpha = 1f;
		
		rect = new Rect(0 ,0, Screen.width, Screen.height);

	}

	void Update()
	{
		alpha -= 0.05f;
		
	}
	
	void OnGUI()
	{
		GUI.depth = 0;
		
		if (GameHelper.sceneFadeIn != null && alpha >= 0)
		{
			GUI.color = new Color(alpha, alpha, alpha, alpha);
			
			GUI.DrawTexture(rect, GameHelper.sceneFadeIn);
			
		}
		
	}


}
