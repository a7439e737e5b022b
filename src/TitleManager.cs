/*
 * Runs the title screen. It picks the background from the ending's clear key, initializes the ads
 * and the escape banner, starts a request coroutine, and asks OsusumePack whether to show its ad.
 * After the fade-in, a player who passes that check and already has the first-launch key gets the
 * web view, with block covering input. Otherwise, or once the package is closed, the title and
 * buttons tween in. SceneMove always writes the first-launch key, so the package cannot appear
 * before some scene move has happened.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour
{
	public UI_Fade fade;
	public OsusumePack actpackage;
	public AdEscapeBanner escape;
	public GameObject block;
	public TweenAlpha titles;
	public TweenAlpha btns;
	public GameObject titleback;
	public GameObject clearback;

	bool ispackage;

	private void Awake()
	{
		fade.Init();
		fade.i_fade.color = Color.black;
	}

	private IEnumerator Start()
	{
		if (PlayerPrefs.HasKey("全Stクリア"))
		{
			titleback.SetActive(false);
			clearback.SetActive(true);
		}

		yield return null;

		if (AdInterstitial.Instance != null)
		{
			AdInterstitial.Instance.Init();
		}

		escape.Init();
		StartCoroutine(JsonCheck_.IRequestWWW());

		ispackage = actpackage.EnableDisplay();

		yield return StartCoroutine(fade.FadeIn(3.0f));

		if (ispackage && PlayerPrefs.HasKey("初回起動")) // アドパッケージ
		{
			block.SetActive(true);
			actpackage.LoadUniWebView();
		}
		else
		{
			AudioController.PlayMusic("Title_ED");
			titles.PlayForward();
			yield return new WaitForSeconds(1.2f);
			btns.PlayForward();
			block.SetActive(false);
		}
	}

	public void OnStartBtn()
	{
		StartCoroutine(SceneMove("Openning"));
	}

	public void OnSelectBtn()
	{
		StartCoroutine(SceneMove("Select"));
	}

	public void OnActPackageClose()
	{
		AudioController.Play("cancel");
		actpackage.Close();
		StartCoroutine(IActClose());
	}

	private IEnumerator IActClose()
	{
		yield return new WaitForSeconds(0.5f);
		AudioController.PlayMusic("Title_ED");
		titles.PlayForward();
		yield return new WaitForSeconds(1.2f);
		btns.PlayForward();
		yield return new WaitForSeconds(1.2f);
		block.SetActive(false);
		escape.Show();
	}

	public IEnumerator SceneMove(string scene_name)
	{
		block.SetActive(true);
		AudioController.StopMusic(1.5f);
		PlayerPrefs.SetString("初回起動", "起動");
		AudioObject audio = AudioController.Play("start");
		yield return StartCoroutine(fade.FadeOut(audio.clipLength));

		// Only these four names load a scene; any other name leaves the screen faded out with
		// block active.
		if (scene_name.Contains("Stage"))
		{
			SceneManager.LoadScene(scene_name);
		}
		else if (scene_name.Equals("Title"))
		{
			SceneManager.LoadScene("Title");
		}
		else if (scene_name.Equals("Select"))
		{
			SceneManager.LoadScene("Select");
		}
		else if (scene_name.Equals("Openning"))
		{
			SceneManager.LoadScene("Openning");
		}
	}

	public void OnPrivacy()
	{
		AudioController.Play("tap");
		if (AdUtility.IsAd)
		{
			// The interstitial's exclusion flag is set only when ads are enabled, and before the
			// app hands off to the browser.
			AdInterstitial.IsExclusion = true;
		}

		string url = "https://games.example/api/template/escape/privacypolicy.html";
		Application.OpenURL(url);
	}
}
