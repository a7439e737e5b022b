/*
 * Downloads a comma-separated list over HTTP and keeps its non-empty entries in a shared static
 * list. IRequestWWW runs as a Unity coroutine and passes the text to StringShaping only for a 200
 * response with a non-empty body. StringShaping then replaces the list, and jsonreadget returns
 * that same list object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

using AdExtension;

public class JsonCheck_ 
{
	public static List<string> jsonreadget
	{
		get { return jsonreads; }
	} 

	private static List<string> jsonreads = new List<string>();

	/// <summary>
	/// On a network error, a non-200 code or an empty body, the list keeps whatever it held before
	/// and the problem is only logged.
	/// </summary>
	public static IEnumerator IRequestWWW()
	{
		string adcheck_url = StringBuild( "https://games.example/", "rainforest", "/json/jsoncheck.php?version=", "100", "&os=", "android");
		using (UnityWebRequest request = UnityWebRequest.Get(adcheck_url))
		{
			yield return request.Send();

			if ( request.isNetworkError )
			{
				string errorMsg = AdExtensions.StringBuild(adcheck_url, "\n", request.responseCode, " :", request.error);
				AdDebug.LogWarning(errorMsg);
			}
			else if ( request.responseCode == 200 )
			{
				string downloaded = request.downloadHandler.text;

				if ( !string.IsNullOrEmpty(downloaded) )
				{
					try
					{
						UnityEngine.Debug.Log("CheckAds----------->" + downloaded);
						StringShaping( downloaded);
					}
					catch (Exception e)
					{
						AdDebug.LogException(e);
					}
				}
				else
				{
					string errorMsg = AdExtensions.StringBuild(adcheck_url, ": File To Empty!!");
					AdDebug.LogError(errorMsg);
				}
			}
			else
			{
				string errorMsg = AdExtensions.StringBuild(adcheck_url, "----->", request.responseCode);
				AdDebug.LogError(errorMsg);
			}
		}
		yield return null;
	}

	/// <summary>
	/// Appends the string form of each argument in order, so ("a", 1, "b") gives "a1b".
	/// </summary>
	static string StringBuild(params object[] objects)
	{
		StringBuilder sb = new StringBuilder();

		for ( int i = 0 ; i < objects.Length ; i++ )
		{
			sb.Append(objects[i]);
		}

		return sb.ToString();
	}

	/// <summary>
	/// Splits on commas and drops empty pieces, so "x,,y," yields "x" and "y", while any whitespace
	/// around an entry is kept. The shared list is cleared only after the split has finished.
	/// </summary>
	private static List<string> StringShaping( string value )
	{
		List<string> list = new List<string>();

		string[] props = value.Split(',');
		{
			for ( int i = 0; i < props.Length; i++ )
			{
				if ( string.IsNullOrEmpty(props[i]) == false )
				{
					list.Add(props[i]);
				}
			}
		}
		jsonreads.Clear();

		for ( int i = 0 ; i < list.Count ; i++ )
		{
			jsonreads.Add(list[i]);

			UnityEngine.Debug.Log("adscount------------------------>" + jsonreads[i]);
		}

		return jsonreads;

	}
}
