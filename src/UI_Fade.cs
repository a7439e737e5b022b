using System;
using System.Collections;
using UnityEngine;

// フェードのUI
public class UI_Fade : MonoBehaviour {
	public FadeImage i_fade;

	/// <summary>
	/// The image starts clear; FadeIn goes from start_color (black) to end_color (clear).
	/// </summary>
	public void Init() {
		i_fade.color = new Color(0, 0, 0, 0);
		i_fade.start_color = Color.black;
		i_fade.end_color = new Color(0, 0, 0, 0);
	}

	public IEnumerator FadeIn(float time) {
		return IFade(i_fade.start_color, i_fade.end_color, time);
	}

	public IEnumerator FadeOut(float time) {
		return IFade(i_fade.end_color, i_fade.start_color, time);
	}

	IEnumerator IFade(Color from, Color to, float time) {
		for (float t = 0; t < time; t += Time.deltaTime) {
			i_fade.color = Color.Lerp(from, to, t / time);
			yield return null;
		}
		// The loop stops before t reaches time, so this sets the exact end color; with a time of 0
		// or less it is the only step.
		i_fade.color = to;
	}

	[Serializable]
	public class FadeImage {
		public SpriteRenderer image;
		public Color start_color;
		public Color end_color;

		public Color color {
			get { return image.color; }
			set { image.color = value; }
		}
	}
}
