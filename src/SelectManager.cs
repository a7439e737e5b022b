/*
 * Drives the stage select screen. Start unlocks stage buttons from saved clear flags, requests the
 * select-screen interstitial and plays music. A button press then fades out over the length of a
 * sound effect and loads the named scene. btn_limiter is set on the first press and never cleared,
 * so only one move happens per visit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectManager : MonoBehaviour
{
	public UI_Fade fade;
	public GameObject[] open;
	public GameObject[] notopen;
	public Collider2D[] stagecols;

	bool btn_limiter;

	private void Awake()
	{
		fade.Init();
		fade.i_fade.color = Color.black;
	}

	private void Start()
	{
		Init();
		if (AdInterstitial.Instance != null)
		{
			AdInterstitial.Instance.StageSelectAdShow();
		}

		fade.Init();
		AudioController.PlayMusic("Title_ED");
	}

	private void Init()
	{
		// Index i unlocks when ClearStage plus i exists, and index 0 always unlocks, so all three
		// arrays need at least eight elements.
		for (int i = 1; i < 8; i++)
		{
			if (PlayerPrefs.HasKey("ClearStage" + i.ToString()))
			{
				stagecols[i].enabled = true;
				notopen[i].SetActive(false);
				open[i].SetActive(true);
			}
		}
		stagecols[0].enabled = true;
		notopen[0].SetActive(false);
		open[0].SetActive(true);
	}

	public void OnHomeBtn()
	{
		if (!btn_limiter)
		{
			ButtonLimiter();
			StartCoroutine(SceneMove("Title"));
		}
	}

	public void OnStageBtn(GameObject obj)
	{
		if (!btn_limiter)
		{
			ButtonLimiter();
			StartCoroutine(SceneMove(obj.name));
		}
	}

	public IEnumerator SceneMove(string scene_name)
	{
		AudioController.StopMusic(2f);
		if(scene_name != "Title")
		{
			AudioObject audio = AudioController.Play("start");
			yield return StartCoroutine(fade.FadeOut(audio.clipLength));
			AudioController.StopMusic(2f);
		}
		else
		{
			AudioObject audio = AudioController.Play("tap");
			yield return StartCoroutine(fade.FadeOut(audio.clipLength));
			AudioController.StopMusic(2f);
		}

		yield return new WaitForSeconds(2f);
		// The pressed object's name is the scene to load, so a name that neither contains Stage
		// nor equals Title loads nothing.
		if (scene_name.Contains("Stage"))
		{
			SceneManager.LoadScene(scene_name);
		}
		else if (scene_name.Equals("Title"))
		{
			SceneManager.LoadScene("Title");
		} 
	}

	private void ButtonLimiter()
	{
		btn_limiter = true;
	}
}
