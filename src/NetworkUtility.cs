/*
 * Signs in over HTTP and classifies API responses. RequestLogin runs a coroutine that posts the ID
 * and the encrypted password, then checks the transport error and CheckResponse. Only when both
 * pass does it store the credentials and pass the raw JSON to onSuccess; each failure calls
 * onError and stops. CheckResponse maps the error code to a RESPONSE_RESULT through
 * ERR_HANDLE_TYPE and may open an error window as a side effect.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using NetworkDefine;

/**
 * @class NetworkUtility
 * @brief サインインの通信と、APIのレスポンスの判定です。
 **/
public static class NetworkUtility
{
	//--------------------------------------------------------------------------
	/**
	 * @brief   サインイン(api/system/sign_in)
	 *          パスワードはサインアップと同じく暗号化して送る。
	 *          成功したらIDとパスワードを保存して(自動サインイン・再ログイン用)、レスポンスのJSONを返す
	 */
	//--------------------------------------------------------------------------
	public static void RequestLogin( string id, string password, Action<string> onSuccess, Action onError )
	{
		CoroutineManager.ExecuteCoroutine( _RequestLogin( id, password, onSuccess, onError ) );
	}

	private static IEnumerator _RequestLogin( string id, string password, Action<string> onSuccess, Action onError )
	{
		GameSystemData systemData = GameDataManager.GetInstance().GetSystemData();
		string url = systemData.GetWebURL() + TitleSceneDefine.Constants.API_PATH_SIGN_IN;

		byte[] keyByte = Encrypt.GetCsrfToken();
		byte[] ivByte = Encrypt.GetCsrfToken();

		WWWForm form = new WWWForm();
		form.AddField( TitleSceneDefine.RequestKey.LOGIN_ID, id );
		form.AddField( TitleSceneDefine.RequestKey.PASSWORD, Encrypt.EncryptString( password, keyByte ) );
		// ENCRYPT carries ivByte as Base64, and ENCRYPT_IV carries keyByte encrypted with ivByte.
		// The pairing is set by these lines, not by the key names.
		form.AddField( TitleSceneDefine.RequestKey.ENCRYPT, Convert.ToBase64String( ivByte ) );
		form.AddField( TitleSceneDefine.RequestKey.ENCRYPT_IV, Encrypt.EncryptString( Convert.ToBase64String( keyByte ), ivByte ) );

		using( WWW access = new WWW( url, form ) )
		{
			// Waits for the request to finish. The using block disposes it on every exit,
			// including both yield break paths.
			yield return access;

			if( !string.IsNullOrEmpty( access.error ) )
			{
				DebugLog.LogError( "ネットワークエラー：" + access.error + "\nAPI URL：" + url );
				ActionUtility.Call( onError );
				yield break;
			}

			string json = access.text;
			// The body must parse as JSON here. A RETRY or RELOGIN result also counts as failure.
			if( CheckResponse( json, true ) != RESPONSE_RESULT.SUCCESS )
			{
				ActionUtility.Call( onError );
				yield break;
			}

			SaveDataUtility.SetString( SaveDataDefine.Constants.LOGIN_ID, id );
			SaveDataUtility.SetString( SaveDataDefine.Constants.PASSWORD, password );
			ActionUtility.Call( onSuccess, json );
		}
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   レスポンスの判定
	 *          エラーコード(errorCode / error_code)がERR_HANDLE_TYPEのコード(T1〜T6)なら、その扱いにする
	 * @param   isCheckFormat   JSONとして読めるかを確かめる(圧縮されたレスポンスでは確かめない)
	 */
	//--------------------------------------------------------------------------
	public static RESPONSE_RESULT CheckResponse( string json, bool isCheckFormat )
	{
		if( string.IsNullOrEmpty( json ) )
		{
			DebugLog.LogError( "レスポンスが空です。" );
			return RESPONSE_RESULT.ERROR;
		}
		// Without the format check, any non-empty body counts as success.
		if( !isCheckFormat )
		{
			return RESPONSE_RESULT.SUCCESS;
		}

		object data = MiniJSON.Json.Deserialize( json );
		// A top-level JSON array has no error code and counts as success.
		if( data is IList )
		{
			return RESPONSE_RESULT.SUCCESS;
		}
		var dict = data as Dictionary<string, object>;
		if( dict == null )
		{
			DebugLog.LogError( "レスポンスの形式が不正です。：" + json );
			return RESPONSE_RESULT.ERROR;
		}

		string code = _GetString( dict, NetworkDefine.Constants.API_RESPONSE_ERROR_CODE, NetworkDefine.Constants.API_RESPONSE_ERROR_CODE_PLATFORM );
		// Codes are compared as text, so a missing code, "0" or a numeric 0 parsed from JSON all
		// count as success.
		if( string.IsNullOrEmpty( code ) || code == "0" )
		{
			return RESPONSE_RESULT.SUCCESS;
		}
		string message = _GetString( dict, NetworkDefine.Constants.API_RESPONSE_ERROR_MESSAGE, NetworkDefine.Constants.API_RESPONSE_ERROR_MESSAGE_PLATFORM );
		DebugLog.LogError( "APIエラー：" + code + " " + message );

		switch( _GetHandleType( code ) )
		{
		case ERR_HANDLE_TYPE.NULL:
			return RESPONSE_RESULT.SUCCESS;
		case ERR_HANDLE_TYPE.RELOAD:
		case ERR_HANDLE_TYPE.RETRY:
			return RESPONSE_RESULT.RETRY;
		case ERR_HANDLE_TYPE.RELOGIN:
			return RESPONSE_RESULT.RELOGIN;
		case ERR_HANDLE_TYPE.TO_TITLE:
			// TO_TITLE and TO_TOP open an error window here and still return ERROR to the caller.
			WindowUtility.GenerateToTitleErrorWindow( message );
			return RESPONSE_RESULT.ERROR;
		case ERR_HANDLE_TYPE.TO_TOP:
			WindowUtility.GenerateToMenuErrorWindow( message );
			return RESPONSE_RESULT.ERROR;
		default:
			return RESPONSE_RESULT.ERROR;
		}
	}

	// コード(T1〜T6)に当たるERR_HANDLE_TYPE。当たらなければSILENT(メッセージなしのエラー)
	private static ERR_HANDLE_TYPE _GetHandleType( string code )
	{
		// Values are tried in Enum.GetValues order, which is ascending by value. A code that
		// matches no value gives SILENT, and CheckResponse turns that into ERROR through its
		// default case.
		foreach( ERR_HANDLE_TYPE type in Enum.GetValues( typeof(ERR_HANDLE_TYPE) ) )
		{
			if( type.GetVariable() == code )return type;
		}
		return ERR_HANDLE_TYPE.SILENT;
	}

	private static string _GetString( Dictionary<string, object> dict, string key, string platformKey )
	{
		// The platform key is read only when the first lookup yields null.
		object value = dict.Get( key ) ?? dict.Get( platformKey );
		return ( value != null ) ? value.ToString() : null;
	}
}
