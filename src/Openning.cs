/*
 * Plays the opening story as pages that advance on each tap. Each tap clears the caption and,
 * depending on the page count, does one of four things: slides the current background, swaps to
 * the next background under a black fade, shows the next caption directly, or leaves for the first
 * stage. Every branch except the last ends by setting the caption and re-enabling scrtap, so no
 * tap is taken mid-transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Openning : MonoBehaviour
{
	public UILabel label;
	[TextArea(3, 3)]
	public List<string> oplabels = new List<string>();
	public List<GameObject> backobj = new List<GameObject>();
	public GameObject scrtap;

	public UI_Fade fade;

	int opcnt;
	int backcnt;

	private void Awake()
	{
		fade.Init();
		fade.i_fade.color = Color.black;
		fade.i_fade.start_color = Color.black;
		fade.i_fade.end_color = new Color(0f,0f,0f,0f);
	}

	private IEnumerator Start()
	{
		yield return StartCoroutine(fade.FadeIn(3.0f));
		AudioController.PlayMusic("OP_Rain");
		yield return new WaitForSeconds(1f);
		label.text = oplabels[opcnt];
		scrtap.SetActive(true);
	}

	public void OnBtn()
	{
		scrtap.SetActive(false);
		opcnt++;
		label.text = string.Empty;
		// Pages 1 and 3 slide, 2 and 4 swap, 5 shows text only, and 6 leaves. So oplabels needs at
		// least six entries, and backobj at least three, because backcnt reaches 2.
		if (opcnt == 1 || opcnt == 3)
		{
			backobj[backcnt].GetComponent<TweenPosition>().PlayForward();
			StartCoroutine(IOpChangeTween());
		}
		else if (opcnt == 2 || opcnt == 4)
		{
			StartCoroutine(IOpBackChange());
		}
		else if (opcnt == 5)
		{
			label.text = oplabels[opcnt];
			scrtap.SetActive(true);
		}
		else if (opcnt == 6)
		{
			StartCoroutine(IStageMove());
		}
	}

	private IEnumerator IOpChangeTween()
	{
		backobj[backcnt].GetComponent<TweenPosition>().PlayForward();
		if (opcnt == 1)
		{
			yield return new WaitForSeconds(2.2f);
		}
		else if (opcnt == 3)
		{
			yield return new WaitForSeconds(4.2f);
		}
		label.text = oplabels[opcnt];
		scrtap.SetActive(true);
	}

	private IEnumerator IOpBackChange()
	{
		yield return fade.FadeOut(1f);
		backobj[backcnt].SetActive(false);
		backcnt++;
		backobj[backcnt].SetActive(true);
		yield return new WaitForSeconds(0.5f);
		yield return fade.FadeIn(1f);
		label.text = oplabels[opcnt];
		scrtap.SetActive(true);
	}

	private IEnumerator IStageMove()
	{
		yield return AudioController.StopMusic(1.5f);
		yield return StartCoroutine(fade.FadeOut(1f));
		SceneManager.LoadScene("Stage01");
	}
}
