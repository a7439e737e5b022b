/*
 * Shows three ending frames in turn, advancing on button taps through edcnt. A tap at step 0 hides
 * frame 0 and reverses the fade in one second, then IFrameChange shows and hides the art, plays
 * the fade forward and shows frame 1. A tap at step 1 swaps to frame 2, and a tap at step 2 hides
 * frame 2, reverses the fade over three seconds and loads Result four seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class TrueEnd : MonoBehaviour {

	public	List<TweenAlpha> frames = new List<TweenAlpha>();
	public	GameObject	btn;
	public	TweenAlpha	fade;
	public	TweenAlpha	art;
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
		switch(edcnt)
		{
		case 0:
				btn.SetActive (false);
				frames [0].PlayReverse ();
				// Setting duration before PlayReverse sets how long this reverse takes: one second
				// here, three at the last step.
				fade.duration = 1;
				fade.PlayReverse ();
				StartCoroutine (IFrameChange ());
			break;
		case 1:
				btn.SetActive (false);
				frames [1].PlayReverse ();
				StartCoroutine (IFrameChange ());
			break;
		case 2:
				btn.SetActive (false);
				frames [2].PlayReverse ();
				fade.duration = 3;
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
			art.PlayForward ();
			yield return new WaitForSeconds(2f);
			art.PlayReverse ();
			yield return new WaitForSeconds(2f);
			fade.PlayForward ();
			yield return new WaitForSeconds(1f);
				frames[1].PlayForward ();
				edcnt++;
				yield return new WaitForSeconds(2f);
				btn.SetActive (true);
			break;
			
		case 1:
				frames[2].PlayForward ();
				yield return new WaitForSeconds(2f);
				edcnt++;
				btn.SetActive (true);
				break;
		case 2:
			yield return new WaitForSeconds(2f);
			SceneManager.LoadScene ("Result");
			break;
		}
	}
}
