// Stand-in for DOTween: linear tweens of anchored position, scale and text in game time, advanced
// by the engine stand-in's frame in the order they were made, so a later tween of a value wins.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace DG.Tweening {
	public static class Tweens {
		class Tween {
			public float duration, elapsed;
			public Action<float> apply;
		}
		static List<Tween> running = new List<Tween>();

		internal static void Clear () { running.Clear(); }

		internal static void Step (float deltaTime) {
			foreach (Tween tween in running.ToArray()) {
				tween.elapsed += deltaTime;
				tween.apply(Math.Min(1, tween.elapsed / tween.duration));
				if (tween.elapsed >= tween.duration) running.Remove(tween);
			}
		}

		// A zero duration sets the end value at once.
		static void Run (float duration, Action<float> apply) {
			if (duration <= 0) apply(1);
			else running.Add(new Tween { duration = duration, apply = apply });
		}

		static float Lerp (float from, float to, float part, bool snapping) {
			float value = from + (to - from) * part;
			return snapping ? (float)Math.Round(value) : value;
		}

		public static void DOAnchorPosX (this RectTransform target, float endValue, float duration, bool snapping = false) {
			float from = target.anchoredPosition.x;
			Run(duration, p => target.anchoredPosition = new Vector2(Lerp(from, endValue, p, snapping), target.anchoredPosition.y));
		}

		public static void DOAnchorPosY (this RectTransform target, float endValue, float duration, bool snapping = false) {
			float from = target.anchoredPosition.y;
			Run(duration, p => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Lerp(from, endValue, p, snapping)));
		}

		public static void DOAnchorPos (this RectTransform target, Vector2 endValue, float duration, bool snapping = false) {
			Vector2 from = target.anchoredPosition;
			Run(duration, p => target.anchoredPosition = new Vector2(Lerp(from.x, endValue.x, p, snapping), Lerp(from.y, endValue.y, p, snapping)));
		}

		public static void DOScale (this Transform target, Vector3 endValue, float duration) {
			Vector3 from = target.localScale;
			Run(duration, p => target.localScale = new Vector3(Lerp(from.x, endValue.x, p, false), Lerp(from.y, endValue.y, p, false), Lerp(from.z, endValue.z, p, false)));
		}

		// Reveals the text a part at a time, ending on the whole string.
		public static void DOText (this TextMeshProUGUI target, string endValue, float duration, bool richTextEnabled = true) {
			Run(duration, p => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * p)));
		}
	}
}
