/*
 * Runs the game's HTTP traffic as a serial queue of coroutines on a MonoBehaviour.
 * RequestConnection, ForceRequestConnection and RequestDownloadBinary wrap their work in a
 * coroutine and queue it under its URL, skipping URLs already waiting. Update starts the head of
 * the queue only when m_enumerator is null, and each coroutine clears m_enumerator to let the next
 * one begin. _Connection fetches a response, unwraps and checks it, optionally decompresses it,
 * then calls back, re-queues itself for retry or relogin, or shows an error window. Initialize
 * must run before any request, since the queue is created there.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using Ionic.Zlib;
using System.IO;
using System;

public class GameNetwork : MonoBehaviour
{
	/// <summary>
	/// Holds the running coroutine and serves as a busy flag; a coroutine that ends without
	/// clearing it blocks every later request.
	/// </summary>
	public System.Collections.IEnumerator		m_enumerator;
	public List<NetworkDefine.NETWORK_QUEUE_ELEMENET>	m_queue;

	public void Initialize()
	{
		m_queue		= new List<NetworkDefine.NETWORK_QUEUE_ELEMENET>();
	}

	/// <summary>
	/// Starts at most one request per frame, and only when none is running, so requests run one
	/// after another in queue order.
	/// </summary>
	public void Update()
	{
		if( m_queue != null )
		{
			if( m_enumerator == null && m_queue.Count > 0 )
			{
				m_enumerator = m_queue[0].enumerator;
				m_queue.RemoveAt(0);
				StartCoroutine( m_enumerator );
			}
		}
	}

	/// <summary>
	/// 非同期通信実行中か
	/// </summary>
	public bool IsAsync()
	{
		
		// True while a request runs or waits in the queue.
		return ( m_enumerator != null ) || m_queue.Count > 0;
	}

	public void DecompressResponse(string data, Action<string> onDecompressed)
	{
		// Newlines and quotes are removed because the compressed payload arrives as a quoted
		// Base64 string inside the response text.
		data = data.Replace("\n", string.Empty);
		data = data.Replace("\"", string.Empty);
		byte[] buffer = System.Convert.FromBase64String(data);
		using (MemoryStream ms = new MemoryStream())
		{
			// Add header if not present
			if (buffer[0] != 0x1F && buffer[1] != 0x8B)
			{
				// A fixed header is written ahead of the data when the buffer does not already
				// start with it, so GZipStream can read the stream.
				var gzipHeader = new byte[] { 0x1F, 0x8B, 0x08, 0, 0, 0, 0, 0 };
				ms.Write(gzipHeader, 0, gzipHeader.Length);
			}
			ms.Write(buffer, 0, buffer.Length);
			ms.Position = 0;
			Stream stream = new GZipStream(ms, CompressionMode.Decompress);
			// The callback runs before this method returns and receives the whole decompressed
			// text.
			ActionUtility.Call(onDecompressed, FsStreamUtility.ReadStream(stream));
		}
	}

	#region 通信するやつら

	public void RequestConnection(
		string apiUrl,
		WWWForm form,
		Action<string> callback  = null,
		Action onError = null,
		bool showEffect=true,
		string webUrl=null,
		bool decompress = false
	)
	{
		// Opens the loading window that _Connection closes on success or on error.
		if(showEffect)
		{
			WaitLoadingWindow.Show();
		}

		// Only waiting entries count as duplicates; the running request has already been removed
		// from the queue, so its own retry can be queued again.
		if( ! CheckInQueue( apiUrl ) )
		{
			IEnumerator cor = _Connection( apiUrl, form, callback, onError, showEffect, webUrl, decompress);
			m_queue.Add( new NetworkDefine.NETWORK_QUEUE_ELEMENET(apiUrl, cor) );
		}
	}

	public void ForceRequestConnection(
		string apiUrl,
		WWWForm form,
		Action<string> callback  = null,
		Action onError = null
	)
	{

		if( ! CheckInQueue( apiUrl ) )
		{
			IEnumerator cor = _Connection( apiUrl, form, callback, onError, true, null, false);
			// Inserted at the front so it runs next, always with the loading effect, the default
			// web URL and no decompression.
			m_queue.Insert( 0, new NetworkDefine.NETWORK_QUEUE_ELEMENET(apiUrl, cor) );
		}
	}

	public void InitDownload()
	{
		string dir = GameDefines.Constants.GetDownloadDir();
		// Must run before downloads so File.WriteAllBytes in _DownloadBinary has a directory to
		// write into.
		if( Directory.Exists(dir) == false )
		{
			Directory.CreateDirectory(dir);
		}
	}

	public void RequestDownloadBinary( NetworkDefine.DOWNLOAD_INFO info, Action callback )
	{
		// 既にキューに入れられているかは確認する
		if( ! CheckInQueue( info.resource_path ) )
		{
			IEnumerator cor = _DownloadBinary( info, callback );
			m_queue.Add( new NetworkDefine.NETWORK_QUEUE_ELEMENET(info.resource_path, cor) );
		}
	}
	
	#endregion
	#region 実際の通信処理
	
	/* 実際の通信処理＆コルーチン */
	private IEnumerator _DownloadBinary( NetworkDefine.DOWNLOAD_INFO info, Action callback ){
		// Loops until a download succeeds; a failed request is logged and sent again at once.
		while(true)
		{
			// データをダウンロードする
			using (var filewww = UnityWebRequest.Get(info.resource_path))
			{
				yield return filewww.Send();

				if (filewww.isError) {
					DebugLog.LogError(filewww.error);
					continue;
				}

				// ダウンロードしたデータを保存するパスを作る
				string saveDirPath = GameDefines.Constants.GetDownloadDir() + "/" + info.resource_name;

				// バイナリデータをファイルに保存する
				File.WriteAllBytes(saveDirPath, filewww.downloadHandler.data);
			}
			// ここからダウンロード完了の処理
			// ダウンロードしたのでバージョンを保存する
			SaveDataUtility.SetInt( info.resource_id.ToString(), info.resource_version );
			// The version is recorded under the resource id key, and the busy flag is cleared
			// before the callback so the queue can move on.
			m_enumerator = null;
			break;
		}

		// ダウンロード完了通知
		ActionUtility.Call( callback );
	}

	//広告スタート（のAPI）
	public IEnumerator AdStartCoroutine(NetworkDefine.AD_SCENE_TYPE scene)
	{
		// This coroutine is not queued by this class. On a network error it logs, clears the busy
		// flag and leaves the ad info unchanged.
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		string url  = systemData.GetWebURL() + "api/ad/start";
		WWWForm form = new WWWForm();
		form.AddField("session_id", systemData.GetSessionId());
		form.AddField("master_version", systemData.GetMasterVersion());
		form.AddField("scene", (int)scene);

		using (WWW access = new WWW(url, form))
		{
			yield return access;
			//エラーのとき
			if (!string.IsNullOrEmpty(access.error))
			{

				DebugLog.LogError("ネットワークエラー:" + access.error);

				m_enumerator = null;
				yield break;
			}

			JSONObject jsonObject = new JSONObject(access.text);
			GameInfoData infoData = GameManager.GetInstance().GetGameDataManager().GetInfoData();

			JSONObject adIdObj = jsonObject.GetField("ad_id");

			if (adIdObj != null)
			{
				// An ad_id or name missing from the response leaves the stored value unchanged.
				infoData.SetAdId(NumberUtility.ToIntOrZero(adIdObj.str));
			}

			JSONObject adNameObj = jsonObject.GetField("name");

			if (adNameObj != null)
			{
				infoData.SetAdName(adNameObj.str);
			}
			m_enumerator = null;
		}
	}

	/*
	* 通信先、フォームを受け取りレスポンスをテキストで返す
	*/
	public IEnumerator _Connection(
		string apiUrl,
		WWWForm form,
		Action<string> callback,
		Action onError = null,
		bool showEffect=true,
		string webUrl=null,
		bool decompress = false
	)
	{
		GameSystemData systemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();
		// A null webUrl means the configured web URL, and apiUrl is appended to it as is.
		if(webUrl == null) webUrl = systemData.GetWebURL();
		string url  = webUrl + apiUrl;
		// A failure with no status, or with a status containing 408, is re-queued with the same
		// arguments. Any other status closes the loading window and opens the return-to-title
		// error window, and onError is not called.
		Action<string, string> handleError = (string errorMessage, string status) =>
		{
			DebugLog.LogError("ネットワークエラー：" + errorMessage + "\nステータス：" + status + "\nAPI URL：" + apiUrl);
			
			m_enumerator = null;
			if(string.IsNullOrEmpty(status) || status.Contains("408")){
				DebugLog.LogError("通信できませんでした。リトライします。：" + url);
				RequestConnection(apiUrl,form,callback,onError, showEffect, webUrl, decompress);
				return;
			}
			
			WaitLoadingWindow.Close();
			WindowUtility.GenerateToTitleErrorWindow(null);
		};

		string responseText = null;

		// wwwフォームがある場合はpost, ない場合はget
		WWW access = (form == null) ? new WWW(url) : new WWW(url, form);
		yield return access;
		
		//エラーのとき
		if (!string.IsNullOrEmpty(access.error))
		{
			// Waits five seconds before handling the error, which also spaces out the automatic
			// retries.
			yield return new WaitForSeconds(5.0f);
			ActionUtility.Call(handleError, access.error, access.responseHeaders.Get("STATUS"));
			yield break;
		}

		// Clearing m_enumerator just below lets the next queued request start while this coroutine
		// may still be decompressing or logging in again.
		responseText = access.text;
		
		// 通信中を解除
		m_enumerator = null;
		
		// レスポンスの中にデータがある場合取り出す
		// レスポンス自体が[,]+top-level dataのものと
		// 普通のtop-level dataの部分を取る
		String json = Regex.Unescape(responseText);
		// Regex.Unescape first turns escape sequences into characters. A body wrapped in brackets
		// then keeps only its inside, so [{"a":1}] becomes {"a":1}, while an unwrapped body passes
		// through unchanged.
		Match match = Regex.Match( json, @"^\[(.*)\]" );
		if( match.Success && match.Groups.Count > 1 )
		{
			json = match.Groups[1].Value;
		}
		
		NetworkDefine.RESPONSE_RESULT result = NetworkDefine.RESPONSE_RESULT.SUCCESS;
		// Debug endpoints skip the response check and count as success.
		if(!apiUrl.Contains("debug/debugc")){
			// Compressed responses skip the format check, since the body is not plain JSON until
			// it is decompressed.
			bool isCheckFormat = !decompress;
			result = NetworkUtility.CheckResponse( json, isCheckFormat );
		}
		
		switch( result )
		{
		case NetworkDefine.RESPONSE_RESULT.SUCCESS:   // 完了
			if (decompress)
			{
				bool isDecompressing = true;
				DecompressResponse(json, (decompressedText) => 
				{
					json = decompressedText;
					isDecompressing = false;
				});
				// DecompressResponse calls back before returning, so the flag is already false and
				// this wait ends at once.
				yield return new WaitWhile(() => 
				{
					return isDecompressing;
				});
			}
			ActionUtility.Call(callback, json);
			if(showEffect){
				WaitLoadingWindow.Close();
			}
			break;
			
		// Re-queued with the same arguments, without waiting.
		case NetworkDefine.RESPONSE_RESULT.RETRY:     // リトライ
			RequestConnection(apiUrl,form,callback,onError,showEffect,webUrl,decompress);
			break;
			
		case NetworkDefine.RESPONSE_RESULT.ERROR:          // エラー
			ActionUtility.Call(onError);
			if(showEffect){
				WaitLoadingWindow.Close();
			}
			break;
			
			
		case NetworkDefine.RESPONSE_RESULT.RELOGIN:   // 再ログイン
			// Credentials come from local save data and default to empty strings.
			string id       = SaveDataUtility.GetString( "LoginId", "" );
			string password = SaveDataUtility.GetString( "Password", "" );

			bool isRequesting = true;
			NetworkUtility.RequestLogin( id, password, (response) => 
			{
				// セッションIDを更新するため、ログインする
				systemData.SignInSync( response );
				isRequesting = false;
			},onError);

			// Polls once per frame until the login callback sets the flag.
			while( isRequesting )
			{
				yield return null;
			}

			// セッションIDを更新したので、
			// GAMEAPIのセッションIDを更新してから
			// リトライする
			form.AddField( "session_id", systemData.GetSessionId() );
			
			// The form now carries the refreshed session id, and the request goes to the back of
			// the queue.
			RequestConnection(apiUrl,form,callback,onError,showEffect,webUrl,decompress);
			break;
		}
	}

	public void Post(string url, Action<string> onSuccess, Action<string> onError)
	{
		// Runs outside the request queue, so it neither waits for nor blocks queued requests.
		CoroutineManager.ExecuteCoroutine(PostCoroutine(url, onSuccess, onError));
	}

	private IEnumerator PostCoroutine(string url, Action<string> onSuccess, Action<string> onError)
	{
		// A WWW built from only a URL sends a GET.
		using (WWW www = new WWW(url))
		{
			yield return www;
			
			if (!string.IsNullOrEmpty(www.error))
			{
				string errorMessage = www.error;
				Debug.LogError("レスポンスエラー：" + errorMessage);
				ActionUtility.Call(onError, errorMessage);
				yield break;
			}

			string response = www.text;
			Debug.Log("レスポンス：" + response);
			ActionUtility.Call(onSuccess, response);
		}
	}
	#endregion

	#region DEBUG
	
	/// <summary>
	/// Checks only waiting entries, by exact URL match; a duplicate logs an error and returns true.
	/// </summary>
	private bool CheckInQueue( string url )
	{
		foreach( var element in m_queue )
		{
			if( element.url == url )
			{
				DebugLog.LogError("既に通信があります。");
				return true;
			}
		}

		return false;
	}
	
	#endregion
}
