using UnityEngine;
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Posts the match start and the match statistics to the score service, each with the user the
/// station reported (MainMenuProcess passes on the "UserInfo:..." reply). MainProcess starts the
/// coroutines only when IsSendScore is set and 1P plays against the CPU.
/// The body is text lines "key=value" joined by CRLF: "User=&lt;info&gt;" first, then for GameEnd
/// the lines MainProcess builds. GameStart posts to Url + "GameStart", GameEnd to Url + "GameEnd".
/// </summary>
public static class UploadScore
{
	/// <summary>
	/// The score service's address (a setting); by default this machine.
	/// </summary>
	public static string Url = "http://localhost:8080/";

	/// <summary>
	/// True once the station has reported a (non-empty) user.
	/// </summary>
	public static bool IsReg = false;

	private static string UserInfo = "";

	public static void SetUserInfo(string info)
	{
		UserInfo = info == null ? "" : info.Trim();
		IsReg = UserInfo.Length > 0;
		Debug.Log("UploadScore user: '" + UserInfo + "' IsReg=" + IsReg);
	}

	public static IEnumerator GameStart()
	{
		return Post("GameStart", "User=" + UserInfo);
	}

	public static IEnumerator GameEnd(string postData)
	{
		return Post("GameEnd", "User=" + UserInfo + "\r\n" + postData);
	}

	/// <summary>
	/// Posts the body with the engine's WWW and waits until the request is done, then logs the
	/// outcome. A failed post is only logged: the game goes on.
	/// </summary>
	private static IEnumerator Post(string what, string body)
	{
		string url = Url;
		if(!url.EndsWith("/")) url += "/";
		url += what;

		WWW www = null;
		try {
			www = new WWW(url, Encoding.UTF8.GetBytes(body));
		} catch(Exception e) {
			Debug.Log("UploadScore " + what + " failed: " + e.Message);
		}
		if(www == null) yield break;

		while(!www.isDone) yield return null;

		if(!string.IsNullOrEmpty(www.error))
			Debug.Log("UploadScore " + what + " failed: " + www.error);
		else
			Debug.Log("UploadScore " + what + " posted to " + url + ": " + www.text);
	}
}
