// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture): they keep the size, colour, text, sprite and texture set on them; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour {
	// One side's anchor; only its pixel offset is kept.
	public struct AnchorPoint {
		public int absolute;
	}

	public int width = 100;
	public int height = 100;
	public Color color = Color.white;
	public AnchorPoint topAnchor;
	public AnchorPoint bottomAnchor;

	// The alpha is the colour's alpha, as in NGUI.
	public float alpha {
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	// There are no atlases or screen pixels here, so the size stays as it is.
	public void MakePixelPerfect() {
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}
