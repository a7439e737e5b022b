/*
 * Opens a store review page, a fixed web page or a prefilled bug-report email when the matching
 * public method is called. Start must run first, because it sets the URLs and the escaped mail
 * subject that ReviewAction reads.
 */
using UnityEngine;
using System;

public class Review : MonoBehaviour
{
	private string review_url;
	private string telmerex_url;
	public string email = "None";
	public string subject;

	void Start()
	{
		review_url = Act.ActData.GetString("reviewurl");
		telmerex_url = "https://games.example/apps";
		email = "support@games.example";
		subject = "少女と雨の森_android：不具合報告";
		// EscapeURL encodes spaces as "+", but a mailto link reads only %20 as a space. The
		// version tag is appended after escaping, so it stays unescaped.
		subject = WWW.EscapeURL(subject).Replace("+", "%20");
		subject += "ver100";
	}

	public void PreReview()
	{
		AudioController.Play("up");
		if (AdUtility.IsAd) AdInterstitial.IsExclusion = true;
		ReviewAction("Review");
	}
	public void PreTelmerex()
	{
		if (AdUtility.IsAd) AdInterstitial.IsExclusion = true;
		ReviewAction("Telmerex");
	}
	public void PreReport()
	{
		AudioController.Play("up");
		if (AdUtility.IsAd) AdInterstitial.IsExclusion = true;
		ReviewAction("Report");
	}

	void ReviewAction(string menu)
	{
		switch (menu)
		{
			case "Review":
				// The first review sets ReviewFin to 1, yet both branches open the same URL, so
				// the flag only records that a review was opened.
				if (PlayerPrefs.GetInt("ReviewFin") != 1)
				{
					PlayerPrefs.SetInt("ReviewFin", 1);
					Application.OpenURL(review_url);
				}
				else if (PlayerPrefs.GetInt("ReviewFin") == 1)
				{
					Application.OpenURL(review_url);
				}
				break;
			case "Report":
				Application.OpenURL("mailto:" + email + "?subject=" + subject);
				break;
			case "Telmerex":
				Application.OpenURL(telmerex_url);
				break;
		}
	}
}
