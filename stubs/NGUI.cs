// Stand-in for NGUI, the UI widgets (in the global namespace, as NGUI's own): only what the game calls, done plainly.
using System;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	float panelAlpha = 1;
	public float alpha { get { return panelAlpha; } set { panelAlpha = Math.Clamp(value, 0, 1); } }
}

public class UISlider : MonoBehaviour
{
	float sliderValue;
	public float value { get { return sliderValue; } set { sliderValue = Math.Clamp(value, 0, 1); } }
}

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UISprite : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
}

public class TweenPosition : MonoBehaviour
{
}

// Grows its object back to full scale, at once.
public class TweenScale : MonoBehaviour
{
	public void Play()
	{
		transform.localScale = new Vector3(1, 1, 1);
	}
}

public class UIButton : MonoBehaviour
{
	public static UIButton current;
}
