/*
 * Shows a shop part's texture rotated 38 degrees and restarts its scale tween from the starting
 * size.
 */
using UnityEngine;

public class ShopPartShowManager : MonoBehaviour {
	private UITexture spritePart;
	private TweenScale tweenScale;
	
	private float scale;
	
	void Awake() {
		spritePart = GetComponent<UITexture>();
		tweenScale = GetComponent<TweenScale>();
		transform.localEulerAngles = new Vector3(0, 0, 38);
		
		scale = tweenScale.from.x;
	}
	
	public void ShowPart(int index, int level) {
		// Only part 0 has a texture per level: index 2 at level 3 loads "part20", index 0 at level
		// 3 loads "part03".
		if(index != 0) {
			level = 0;
		}
		string path = "part" + index + level;
		Texture2D texture = Resources.Load(path, typeof(Texture2D)) as Texture2D;
		spritePart.mainTexture = texture;
		spritePart.MakePixelPerfect();
		
		Resources.UnloadUnusedAssets();
		
		transform.localScale = new Vector3(scale, scale, scale);
		tweenScale.ResetToBeginning();
	}
}
