/*
 * Result screen: it fades in, shows the continue prompt and then enables its collider, and OnHome
 * fades music and screen before loading Title. It also stores a completion flag in PlayerPrefs
 * when absent, and destroys the found AudioController object when this object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement; 

public class Result : MonoBehaviour {

	public	UI_Fade	fade;
	public	GameObject	cont;
	private string line_url;
	private GameObject audiopreobj;

	private void Awake() 
	{
		fade.Init();

		// The fade colors run from opaque black to transparent black.
		fade.i_fade.color = Color.black;
		fade.i_fade.start_color = Color.black;
		fade.i_fade.end_color = new Color( 0.0f , 0.0f , 0.0f , 0.0f );
	}

	public void OnDestroy()
	{
		//Destoryする時にオーディオオブジェクトを消す
		if (audiopreobj != null) 
		{
			Destroy (audiopreobj);
		}
		Debug.Log ("OnPostprocessScene");
	}

	IEnumerator Start()
	{
		//はじめにオーディオオブジェクトを探す
		audiopreobj = GameObject.Find ("AudioController");

		//全ステクリアのフラグが立っていない時
		if(!PlayerPrefs.HasKey("全Stクリア"))
		{
			PlayerPrefs.SetString ("全Stクリア","クリア");
		}

		line_url = "http://friends-link.example/result";

		yield return StartCoroutine(fade.FadeIn(3));
		yield return new WaitForSeconds (2);
		cont.GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds (1.2f);
		// Turned on once the continue prompt has appeared, so a tap on it goes home.
		cont.GetComponent<Collider2D>().enabled = true;

	}

	public void OnHome()
	{
		cont.GetComponent<Collider2D> ().enabled = true;
		StartCoroutine (IGoTitle ());
	}

	public void OnLineFriends()
	{
		//友達登録のリンク
		Application.OpenURL (line_url);
	}

	IEnumerator IGoTitle()
	{
		// Music is told to stop over two seconds while the screen fades out over the same time.
		AudioController.StopMusic (2f);
		yield return StartCoroutine(fade.FadeOut(2f));
		SceneManager.LoadScene ("Title");
	}
}
