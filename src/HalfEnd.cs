/*
 * Runs a timed sequence of alpha tweens: the first text fades in, then the fade tween plays
 * forward while that text fades out, and three more texts follow two seconds apart before the
 * button appears. Tapping it reverses the fade, moves the backdrop and loads Stage11 three seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class HalfEnd : MonoBehaviour {

	public	List<TweenAlpha> texts = new List<TweenAlpha>();
	public	TweenAlpha	fade;
	public	GameObject	btn;
	public	TweenPosition back;

	void Start()
	{
		StartCoroutine (IFadeAfterEvent ());
	}

	IEnumerator IFadeAfterEvent()
	{
		yield return new WaitForSeconds (2f);
		
		// texts must hold at least four tweens, since indices 0 to 3 are used.
		texts[0].PlayForward ();
		yield return new WaitForSeconds(2f);

		fade.PlayForward ();
		texts[0].PlayReverse ();
		yield return new WaitForSeconds(3.2f);
		
		texts[1].PlayForward ();
		yield return new WaitForSeconds(2f);
		texts[2].PlayForward ();
		yield return new WaitForSeconds(2f);
		texts[3].PlayForward ();
		yield return new WaitForSeconds(2f);

		btn.SetActive (true);
	}

	public void OnTapBtn()
	{
		btn.SetActive (false);
		fade.PlayReverse ();
		back.PlayForward ();
		StartCoroutine (IFrameChange ());
	}

	IEnumerator IFrameChange()
	{
		yield return new WaitForSeconds (3);

		SceneManager.LoadScene ("Stage11");
	}
}
