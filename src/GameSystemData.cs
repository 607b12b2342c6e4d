/*
 * Holds the session id obtained at sign-in and a master data version string set from outside.
 * Sign-in parses JSON text with MiniJSON and copies session_id when it is present. The coroutine
 * form does the same work at once and then yields a single frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSystemData {

	private string m_masterVersion;

	/// <summary>
	/// Starts as string.Empty rather than null, so GetSessionId returns a string even before
	/// sign-in.
	/// </summary>
	private string m_sessionId = string.Empty;

	public GameSystemData(){
		
	}
	
	//! 初期化する
	public void Initialize(){
		
	}

	//! Web URLを取得する
	public string GetWebURL() {
		var result = "http://game-server.example/";
		return result;
	}

	//! サインイン処理(同期)
	public System.Collections.IEnumerator SignIn(string text){
		SignInSync (text);
		yield return null;
	}

	//! サインイン処理(同期)
	public void SignInSync(string text){
		var mapDataList = (Dictionary<string, object>)(MiniJSON.Json.Deserialize (text));
		SignInSync (mapDataList);
	}	
	
	//! サインイン処理(同期)
	public void SignInSync(IDictionary<string, object> mapDataList){
		// A key that is present but holds null leaves the previous session id in place.
		if (mapDataList ["session_id"] != null) {
			m_sessionId = mapDataList ["session_id"].ToString();
		}
	}

	//! セッションIDを取得する
	public string GetSessionId() {
		return m_sessionId;
	}

	//! マスターデータのバージョンを取得する
	public string GetMasterVersion() {
		return m_masterVersion;
	}

	//! マスターデータのバージョンを設定する
	public void SetMasterVersion(string masterVersion) {
		m_masterVersion = masterVersion;
	}
}
