/*
 * Drives the normal ending as scripted steps on top of GameManager. necnt is the story step: Start
 * sets it to 1, and each BackBtnAction runs the branch for the current value and advances it,
 * showing dialogue, fading characters or starting a black-screen caption page. OnBlackBackBtn
 * pages through captions with bbbtn, and its fourth tap fades the last captions and runs IResult.
 */
using UnityEngine;
using System.Collections;

public class NormalEndManager : GameManager {
	private int necnt;
	public GameObject boynObj01;
	public GameObject girlnobj01;
	public GameObject boynobj02;
	public GameObject girlnobj02;
	public GameObject neobj;
	public TweenAlpha black;
	public TweenAlpha moya;
	public TweenAlpha label01;
	public TweenAlpha label02;
	public TweenAlpha label03;
	public TweenAlpha label04;
	public TweenAlpha label05;
	public GameObject blackbackbtn;
	public GameObject result;
	private int bbbtn;
	private string line_url;

    protected override IEnumerator Start()
	{
        yield return StartCoroutine(base.Start());
        line_url = "http://friends-link.example/normal-end";

        ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(false);
		yield return new WaitForSeconds (0.01f);

		// necnt goes from 0 to 1 here, so the first BackBtnAction runs the necnt == 1 branch.
		necnt++;

		UpscreenShow("Up_Text","upscreen",false);
		TextShow("ノーマルエンドセリフ",0,true);

		//ここで音楽再生

		AudioController.PlayMusic("end");

	}

	protected override void StageUpdate()
	{

	}

	protected override void Gimmic(Transform obj3d = null, Transform obj2d = null)
	{
		base.Gimmic (obj3d, obj2d);

		string textgimmic3d = string.Empty;
		string textgimmic2d = string.Empty;

		if(obj3d != null)
		{
			textgimmic3d = obj3d.name;
		}
		if(obj2d != null)
		{
			textgimmic2d = obj2d.name;
		}

	}

	public override void LocationEvent(int screen_num)
	{
		base.LocationEvent (screen_num);
	}

	public override void TapBtnAction(string text_gimmic = "")
	{
		base.TapBtnAction (text_gimmic);
	}

	public override void BackBtnAction()
	{
		base.BackBtnAction ();

		// Each branch raises necnt and hides the move tool; once necnt passes 5 no branch matches
		// and later calls only run the base action.
		if (necnt == 1) {
			necnt++;
			ui.tool.move.obj.SetActive (false);
			UpscreenShow ("Up_Text", "upscreen", false);
			TextShow ("ノーマルエンドセリフ", 8, true);
			boynObj01.GetComponent<TweenAlpha> ().PlayForward ();
			girlnobj01.GetComponent<TweenAlpha> ().PlayForward ();
			boynobj02.SetActive (true);
			girlnobj02.SetActive (true);
		} else if (necnt == 2) {
			necnt++;
			ui.tool.move.obj.SetActive (false);
			boynobj02.GetComponent<TweenAlpha> ().PlayReverse ();
			StartCoroutine (IGirlTalkEvent ());
		} else if(necnt == 3)
		{
			necnt++;
			ui.tool.move.obj.SetActive (false);
			// Step 3 fades to black and starts caption page 0; step 5 does the same with page 4.
			black.PlayForward ();
			StartCoroutine (IBlackAfter (0));
		}
		else if(necnt == 4)
		{
			necnt++;
			ui.tool.move.obj.SetActive (false);
			UpscreenShow ("Up_Text", "upscreen", false);
			TextShow ("ノーマルエンドセリフ", 23, true);
			moya.PlayForward ();
		}else if(necnt == 5)
		{
			necnt++;
			ui.tool.move.obj.SetActive (false);
			black.PlayForward ();
			StartCoroutine (IBlackAfter(4));
		}

	}

	IEnumerator IGirlTalkEvent()
	{
		yield return new WaitForSeconds (1.5f);
		UpscreenShow ("Up_Text", "upscreen", false);
		TextShow ("ノーマルエンドセリフ", 13, true);
	}

	/// <summary>
	/// num picks a caption page: 0 shows label01, 1 and 2 swap to the next label, 3 clears label03
	/// and reverses the black fade, and 4 shows label04 then label05. Pages other than 3 re-show
	/// blackbackbtn after 1.2 seconds; page 3 instead restarts music and shows the next dialogue.
	/// </summary>
	IEnumerator IBlackAfter(int num)
	{
		if (num == 0)
		{
			yield return new WaitForSeconds (2.2f);
			girlnobj02.SetActive (false);
			label01.PlayForward ();
		} 
		else if (num == 1)
		{
			label01.PlayReverse ();
			yield return new WaitForSeconds (1f);
			label02.PlayForward ();
		} 
		else if (num == 2)
		{
			label02.PlayReverse ();
			yield return new WaitForSeconds (1f);
			label03.PlayForward ();
		} 
		else if (num == 3)
		{
			label03.PlayReverse ();
			yield return new WaitForSeconds (1.5f);
			black.PlayReverse ();

			AudioController.StopMusic (1.5f);

		}else if(num == 4)
		{
			yield return new WaitForSeconds (3.2f);
			label04.PlayForward ();
			yield return new WaitForSeconds (1.5f);
			label05.PlayForward ();
			yield return new WaitForSeconds (1f);
		}

		if(num != 3)
		{
			yield return new WaitForSeconds (1.2f);
			blackbackbtn.SetActive (true);
		}
		else
		{
			yield return new WaitForSeconds (2f);

			AudioController.PlayMusic ("bgm");
			AudioController.Play ("bgm_insects");

			UpscreenShow ("Up_Text", "upscreen", false);
			TextShow ("ノーマルエンドセリフ", 16, true);
		}
	}

	/// <summary>
	/// After page 0, taps raise bbbtn to 1, 2 and 3, giving those pages; page 3 returns to dialogue
	/// without the button. After page 4 from step 5, the next tap makes bbbtn 4 and ends the
	/// captions.
	/// </summary>
	public void OnBlackBackBtn()
	{
		AudioController.Play ("up");

		bbbtn++;

		blackbackbtn.SetActive (false);
		if(bbbtn != 4)
		{
			StartCoroutine (IBlackAfter (bbbtn));
		}
		else
		{
			label04.PlayReverse ();
			label05.duration = 1f;
			label05.PlayReverse ();
			StartCoroutine (IResult ());
		}
	}

	IEnumerator IResult()
	{
		// The result objects switch on only while the screen is faded out, then it fades back in.
		yield return StartCoroutine(ui.fade.FadeOut(2));
		black.gameObject.SetActive (false);
		result.SetActive (true);
		neobj.SetActive (true);
		yield return StartCoroutine(ui.fade.FadeIn(3));
	}

	public void OnLineFriends()
	{
		//友達登録のリンク
		Application.OpenURL (line_url);
	}
}
