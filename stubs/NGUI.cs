// Stand-in for the NGUI widgets that the game uses: labels, buttons, panels and the alpha tween.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

// Moves the UIPanel alpha on its object to the value over the duration, and stops there.
public class TweenAlpha : Tween
{
	float from, to;

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = go.GetComponent<TweenAlpha>() ?? go.AddComponent<TweenAlpha>();
		tween.from = go.GetComponent<UIPanel>().alpha;
		tween.to = alpha;
		tween.Restart(duration);
		return tween;
	}

	protected override void Apply(float t) { GetComponent<UIPanel>().alpha = Mathf.Lerp(from, to, t); }
}
