/*
 * Shows an ad web page inside the on-screen rectangle of a sprite. Awake hides the frame and
 * creates the install checker and a web view. EnableDisplay decides whether the ad may show; if
 * so, it fits the web view to the sprite's collider and loads the page, setting isinit when that
 * load call does not throw. ViewStat then toggles the frame and the web view together, and Display
 * and Close do nothing until isinit is set.
 */
using UnityEngine;
using System;
using AdExtension;

/// <summary>
/// 広告パッケージ本体
/// </summary>
public class OsusumePack : MonoBehaviour
{
	//一枚部分。背景のパネル
	[SerializeField]
	private GameObject frame;
	[SerializeField]
	private UIBasicSprite sprite;

	bool view_stat;
	private bool autoshow;
	[SerializeField]
	private int rate;
	string installed;
	InstallCheckPlugin ic;

	WebViewObject webviewobj;
	UniWebView uniwebview;
	private string errmessage;
	Collider2D spritecoll2d;

	private bool isinit;
	UniWebViewEdgeInsets insets;

	public UniWebComplete OnUniWebComplete;

	public delegate void UniWebComplete(bool success);

	/// <summary>
	/// WebView可視状態管理
	/// </summary>
	public bool ViewStat
	{
		get { return frame.activeSelf; }
		set
		{
			frame.SetActive(value);
			if (webviewobj != null)
				webviewobj.SetVisibility(value);
		}
	}

	private void Awake()
	{
		errmessage = String.Empty;

		//最初はオブジェクトは消しとく
		if (frame.activeSelf)
		{
			frame.SetActive(false);
		}

		ic = gameObject.AddComponent<InstallCheckPlugin>();
		spritecoll2d = sprite.GetComponent<Collider2D>();

		if (webviewobj == null)
		{
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init((msg) =>
			{
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			}, false, string.Empty, null, null, true);
		}
	}

	private void Start()
	{
	}
	/// <summary>
	/// アドパッケージ画像を表示するかどうか判定する
	/// </summary>
	public bool EnableDisplay()
	{
		// Random.Range with ints excludes its upper bound, so it yields 1 to 9; with rate 4 the
		// check passes on 1, 2 or 3, a one-in-three chance.
		if (AdUtility.IsAd && !ic.isInstalled(installed) && UnityEngine.Random.Range(1, 10) < rate)
		{
			SetUniWebViewMargin(); 
			Debug.Log("ActAd: Display OK");
			return true;
		}
		Debug.Log("ActAd: dont Displayed");
		// The sprite collider ends up off on both paths: here, and in SetUniWebViewMargin once its
		// bounds have been read.
		spritecoll2d.enabled = false;
		return false;
	}

	/// <summary>
	/// WebView表示処理をここに記載
	/// </summary>
	public void Display()
	{
		if (!isinit)
			return;
		Debug.Log("ActPackage--->Display start!!!!!!!");
		ViewStat = true;
	}

	/// <summary>
	/// WebView消去処理をここに記載
	/// </summary>
	public void Close()
	{
		if (!isinit)
			return;
		Debug.Log("ActPackage--->Close start!!!!!!!");
		ViewStat = false;
	}


	/// <summary>
	/// 　WebViewサイズ＆位置調整
	/// </summary>
	private void SetUniWebViewMargin()
	{
		Vector3 tl = UICamera.mainCamera.WorldToScreenPoint(spritecoll2d.bounds.min);
		Vector3 br = UICamera.mainCamera.WorldToScreenPoint(spritecoll2d.bounds.max);
		// Screen coordinates start at the bottom left. So bounds.min gives the left and bottom
		// margins, and bounds.max subtracted from the screen size gives the right and top; for
		// example, a max x of 900 on a 1080-wide screen leaves a right margin of 180.
		int marginleft = (int)tl.x;
		int marginbottom = (int)tl.y;

		int marginright = Screen.width - (int)br.x;
		int margintop = Screen.height - (int)br.y;

		spritecoll2d.enabled = false;
		webviewobj.SetMargins(marginleft, margintop, marginright, marginbottom);
		try 
		{		
			webviewobj.LoadURLWithData(GetAccessURL());
			isinit = true;
		}
		catch(System.Exception)
		{
			isinit = false;
		}
	}

	/// <summary>
	/// サーバーにアクセスするためのURLを生成する
	/// </summary>
	private string GetAccessURL()
	{
		string id = "10233";
		string url = PublicMethod.StringBuild(ServerExamination.BaseURL, "osusume/osusumepack.php", "?fid=", id,
			"&os=", "android",
			"&version=", "100",
			"&unique_id=", Crypt.Decrypt(UnityEngine.PlayerPrefs.GetString("クッキー")));
		Debug.Log("ActWebViewURL------>URL：" + url);
		return url;
	}

	/// <summary>
	/// 初期化完了時に実行。WebViewの起動
	/// </summary>
	public void LoadUniWebView()
	{
		ViewStat = true;
	}

	public void Reload()
	{
	}
}
