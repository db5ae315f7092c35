// Stand-in for the NGUI toolkit: widgets and panel (state only, headless).
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;

	public float alpha {
		get { return color.a; }
		set { color.a = value; }
	}
}

public class UILabel : UIWidget {
	public string text = "";
}

public class UISprite : UIWidget {
	public string spriteName = "";
}

public class UISlicedSprite : UISprite {
}

public class UIPanel : MonoBehaviour {
	public bool widgetsAreStatic;
}
