// Stand-in for the DOTween plug-in's transform shortcut that the game uses, and the frame-by-frame
// tween that it and the NGUI alpha tween stand-in share.
using UnityEngine;

public abstract class Tween : MonoBehaviour
{
	float duration, elapsed;

	internal void Restart(float seconds)
	{
		duration = seconds;
		elapsed = 0f;
	}

	protected abstract void Apply(float t);

	protected void Update()
	{
		if (elapsed >= duration) return;
		elapsed += Time.deltaTime;
		Apply(Mathf.Lerp(0f, 1f, elapsed / duration));
	}
}

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static void DOLocalMove(this Transform target, Vector3 to, float duration)
		{
			LocalMove tween = target.GetComponent<LocalMove>() ?? target.gameObject.AddComponent<LocalMove>();
			tween.from = target.localPosition;
			tween.to = to;
			tween.Restart(duration);
		}
	}

	public class LocalMove : Tween
	{
		internal Vector3 from, to;

		protected override void Apply(float t) { transform.localPosition = from + (to - from) * t; }
	}
}
