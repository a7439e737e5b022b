/*
 * Runs the opening as a short scripted sequence on top of GameManager. Start shows the first
 * dialogue and sets opcnt to 1; the first BackBtnAction moves to Screen_01 and shows more dialogue
 * after 1.5 seconds, and the second starts the move to Stage01.
 */
using UnityEngine;
using System.Collections;

public class OpeningManager : GameManager {
	private int opcnt;

    protected override IEnumerator Start()
	{
        yield return StartCoroutine(base.Start());
        ui.tool.top.obj.SetActive(false);
		ui.tool.action.obj.SetActive(true);
		ui.tool.move.obj.SetActive(false);
		yield return new WaitForSeconds (0.01f);

		// opcnt goes from 0 to 1 here, matching the first branch of BackBtnAction.
		opcnt++;

		UpscreenShow("Up_Text","upscreen",false);
		TextShow("オープニングセリフ",0,true);

		AudioController.PlayMusic("bgm_insects");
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

		// Each step raises opcnt before acting, so after the second step further calls only run
		// the base action.
		if (opcnt == 1) {
			opcnt++;
			LocationMove ("Screen_01");
			ui.tool.move.obj.SetActive (false);
			StartCoroutine (IEventStop ());
		} 
		else if (opcnt == 2)
		{
			opcnt++;
			ui.tool.move.obj.SetActive (false);
			StartCoroutine(SceneMove ("Stage01"));
		}

	}

	IEnumerator IEventStop()
	{
		yield return new WaitForSeconds (1.5f);
		UpscreenShow("Up_Text","upscreen",false);
		TextShow("オープニングセリフ",5,true);
	}
}
