// Stand-in for NGUI's buttons, scroll views and NGUITools: UIButton, UIButtonScale, UIPlayAnimation, UIScrollView, UIDragScrollView and NGUITools.FindInParents.
using UnityEngine;

public class UIButton : MonoBehaviour {
	public string normalSprite;

	// A disabled button takes no clicks: here that is the component's enabled flag,
	// which the scripts' click listeners check before acting.
	public bool isEnabled {
		get { return enabled; }
		set { enabled = value; }
	}
}

public class UIButtonScale : MonoBehaviour {
}

public class UIPlayAnimation : MonoBehaviour {
}

public class UIScrollView : MonoBehaviour {
	// Nothing is dragged here, so the content is always at its start.
	public void ResetPosition() {
	}
}

public class UIDragScrollView : MonoBehaviour {
	public UIScrollView scrollView;
}

public static class NGUITools {
	// The T on go itself or on its nearest parent that has one, or null.
	public static T FindInParents<T>(GameObject go) where T : Component {
		if ((UnityEngine.Object)go == null) return null;
		for (Transform t = go.transform; (UnityEngine.Object)t != null; t = t.parent) {
			T comp = t.GetComponent<T>();
			if ((UnityEngine.Object)comp != null) return comp;
		}
		return null;
	}
}
