/*
 * Runs the ending scene. Awake sets up a white overlay, which fades away while the camera and
 * ending animators play and the title music starts. Animation events later reveal and lock the
 * result object, and the home button fades out to the title scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ending : MonoBehaviour
{
	public Camera main_camera;
	public Animator ed;
	public UI_Fade fade;
	public GameObject result;

	int edcnt;
	int backcnt;
	string line_url;
	bool isbtn;

	private void Awake()
	{
		fade.Init();
		fade.i_fade.color = Color.white;
		fade.i_fade.start_color = Color.white;
		fade.i_fade.end_color = new Color(1, 1, 1, 0);
	}

	private IEnumerator Start()
	{
		// Stores the key that TitleManager checks to swap in the cleared background; it is written
		// only on the first visit.
		if (!PlayerPrefs.HasKey("全Stクリア"))
		{
			PlayerPrefs.SetString("全Stクリア", "クリア");
		}
		line_url = "https://friends.example/line";

		main_camera.GetComponent<Animator>().Play("move2");
		yield return StartCoroutine(fade.FadeIn(1.0f));
		AudioController.PlayMusic("Title_ED");
		ed.Play("move");
		yield return new WaitForSeconds(5f);
		main_camera.GetComponent<Animator>().Play("wait");
	}

	public void AnimaFinished()
	{
		result.SetActive(true);
	}

	public void TweenEnd()
	{
		result.GetComponent<Collider2D>().enabled = false;
	}

	public void OnHome()
	{
		// isbtn is never reset, so repeated taps during the two-second fade start only one
		// transition.
		if (!isbtn)
		{
			isbtn = true;
			StartCoroutine(IGoTitle());
		}
	}

	public void OnLineFriends()
	{
		Application.OpenURL(line_url);
	}

	private IEnumerator IGoTitle()
	{
		AudioController.Play("tap");
		AudioController.StopMusic(2f);
		yield return StartCoroutine(fade.FadeOut(2f));
		SceneManager.LoadScene("Title");
	}
}
