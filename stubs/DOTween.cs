// Stand-in for DOTween: a tween sets its end value at once; From() puts the start value back.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease
	{
		Linear,
		OutBack
	}

	public enum ScrambleMode
	{
		None
	}

	public class Tweener
	{
		Action undo;

		internal Tweener (Action undo)
		{
			this.undo = undo;
		}

		public Tweener From (bool isRelative = false)
		{
			undo ();
			return this;
		}

		/// <summary>
		/// The ease and, in SetLoops, the loop count are ignored; DOTween would shape the tween's
		/// pace by the ease and repeat it that many times.
		/// </summary>
		public Tweener SetEase (Ease ease)
		{
			return this;
		}

		public Tweener SetLoops (int loops)
		{
			return this;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale (this Transform t, Vector3 endValue, float duration)
		{
			Vector3 old = t.localScale;
			t.localScale = endValue;
			return new Tweener (() => t.localScale = old);
		}

		public static Tweener DOLocalMoveY (this Transform t, float endValue, float duration)
		{
			Vector3 old = t.localPosition;
			t.localPosition = new Vector3 (old.x, endValue, old.z);
			return new Tweener (() => t.localPosition = old);
		}

		public static Tweener DOFade (this AudioSource s, float endValue, float duration)
		{
			float old = s.volume;
			s.volume = endValue;
			return new Tweener (() => s.volume = old);
		}

		public static Tweener DOValue (this Slider s, float endValue, float duration)
		{
			float old = s.value;
			s.value = endValue;
			return new Tweener (() => s.value = old);
		}

		public static Tweener DOText (this Text t, string endValue, float duration, bool richTextEnabled, ScrambleMode scrambleMode, string scrambleChars)
		{
			string old = t.text;
			t.text = endValue;
			return new Tweener (() => t.text = old);
		}

		// Tweens end at once here, so none is left to kill.
		public static int DOKill (this Component c, bool complete = false)
		{
			return 0;
		}
	}
}
