/*
 * Shows two ending frames in turn and advances on button taps, with edcnt as the step. A tap at
 * step 0 hides frame 0, and two seconds later frame 1 shows and the step becomes 1. A tap at step
 * 1 hides frame 1, reverses the fade and loads Title four seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class NormalEnd : MonoBehaviour {

	public	List<TweenAlpha> frames = new List<TweenAlpha>();
	public	GameObject	btn;
	public	TweenAlpha	fade;
	private int edcnt;

	// Use this for initialization
	void Start () {
		fade.PlayForward ();
		StartCoroutine (IFadeAfterEvent ());
	}

	IEnumerator IFadeAfterEvent()
	{
		yield return new WaitForSeconds (3.2f);
		
		frames[0].PlayForward ();
		yield return new WaitForSeconds(2f);

		btn.SetActive (true);
	}

	public void OnTapBtn()
	{
		// Hiding the button first keeps a repeated tap from rerunning a step while its coroutine
		// waits.
		switch(edcnt)
		{
		case 0:
				btn.SetActive (false);
				frames [0].PlayReverse ();
				StartCoroutine (IFrameChange ());
			break;
		case 1:
				btn.SetActive (false);
				frames [1].PlayReverse ();
				fade.PlayReverse ();
				StartCoroutine (IFrameChange ());
			break;

		default:
			break;
		}
	}

	IEnumerator IFrameChange()
	{
		yield return new WaitForSeconds (2);

		switch(edcnt)
		{
		case 0:
				frames[1].PlayForward ();
				yield return new WaitForSeconds(2f);
				edcnt++;
				btn.SetActive (true);
			break;

		case 1:
				yield return new WaitForSeconds (2);
				SceneManager.LoadScene ("Title");
			break;
		}
	}
}
