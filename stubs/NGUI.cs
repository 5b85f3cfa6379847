// Stand-in for NGUI's widgets (not rebuilt): a label's text and a sprite's fill, which the host
// prints with the screen.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text = "";
}

public class UISprite : MonoBehaviour {
	public float fillAmount = 1f;
}
