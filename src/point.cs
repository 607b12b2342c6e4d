/*
 * Sends form POSTs to a point service: request asks for points to be added, commit confirms them
 * with the session returned by request, and change_request applies for a catalog exchange. Each
 * call fills a string dictionary from the public fields, and POST sends it as a WWWForm and waits
 * on it in a coroutine. Responses are only logged, except that one containing point_session stores
 * that value in a private field used by commit. commit therefore needs a request whose response
 * has already arrived; before that, pointSession is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class point : MonoBehaviour {

	//ポイントありレスポンス
	public string userId = string.Empty;	
	public string pointId = string.Empty;
	public string addPointValue = string.Empty;		//運がよければがった謎ポイント
	public string appliName = "alotof";

	//ポイントなしレスポンス
	private string pointSession = string.Empty;

	//ポイント交換申請
	public string catalogId = string.Empty;
	public string downPoint = string.Empty;
	public string postalCode = string.Empty;
	public string address = string.Empty;
	public string phoneNumber = string.Empty;
	public string name = string.Empty;
	public string sessionID = string.Empty;

	// Use this for initialization
	void Start () {
	
	}

	public void request(){

		string url = "https://point-api.example/api/point_add/request";
		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add ("user_id", userId);
		post.Add ("point_id", pointId);
		post.Add ("add_point_value", addPointValue);
		post.Add ("appli_name", appliName);
        POST(url, post);
	}

	public void commit(){

		byte[] key = Encrypt.GetCsrfToken ();		//パスワード受け取り
		byte[] iv = Encrypt.GetCsrfToken ();

		// key encrypts the session, key itself in Base64 is encrypted with iv, and iv goes out in
		// Base64 as the encrypt field.
		string encryptedSession = Encrypt.EncryptString (pointSession, key);
		string encryptIv = Encrypt.EncryptString (System.Convert.ToBase64String(key),iv );
	
		string url = "https://point-api.example/api/point_add/commit";
		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add ("point_session", encryptedSession);
		post.Add ("encrypt_iv", encryptIv);
		post.Add ("encrypt", System.Convert.ToBase64String(iv));
		POST(url, post);
	}

	public void change_request(){

		byte[] key = Encrypt.GetCsrfToken ();		//パスワード受け取り
		byte[] iv = Encrypt.GetCsrfToken ();
		// Address, phone number and name are encrypted with key; postal code, catalog id and
		// points are sent as plain text.
		string encryptedAddress = Encrypt.EncryptString (address, key);
		string encryptedPhoneNumber = Encrypt.EncryptString (phoneNumber, key);
		string encryptedName = Encrypt.EncryptString (name, key);
		string encryptIv = Encrypt.EncryptString (System.Convert.ToBase64String(key),iv );

		string url = "https://point-api.example/api/point/change_request";
		Dictionary<string, string> post = new Dictionary<string, string> ();
		post.Add ("appli_version", "1");
		post.Add ("os", "android");
		post.Add ("session_id", sessionID);
		post.Add ("catalog_id", catalogId);
		post.Add ("down_point", downPoint);
		post.Add ("appli_name", appliName);
		post.Add ("postal_code", postalCode);
		post.Add ("address", encryptedAddress);
		post.Add ("phone_number", encryptedPhoneNumber);
		post.Add ("name", encryptedName);
		post.Add ("encrypt_iv", encryptIv);
		post.Add ("encrypt", System.Convert.ToBase64String(iv));
		POST(url, post);
	}

	/// <summary>
	/// Returns the WWW at once, before the request finishes; the coroutine runs on this
	/// MonoBehaviour.
	/// </summary>
	public WWW POST(string url, Dictionary<string, string> post)
	{
		WWWForm form = new WWWForm();
		foreach (KeyValuePair<string, string> post_arg in post)
		{
			form.AddField(post_arg.Key, post_arg.Value);
		}
			
		WWW www = new WWW(url, form);
		StartCoroutine(WaitForRequest(www));
		return www;
	}

	private IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null)
		{
			Debug.Log("WWW Ok!");

			// A point_session match at index 0 is not taken; otherwise the body is read as a JSON
			// list and point_session is taken from its first element.
			if( www.text.IndexOf( "point_session" ) > 0 ) {

				IList familyList = (IList)MiniJSON.Json.Deserialize(www.text);	
				Dictionary<string, object> itemDic = familyList[0] as Dictionary<string, object>;
				pointSession = itemDic["point_session"].ToString();
			}
		}
		else {
			Debug.Log("WWW Error: "+ www.error);
		}  
	}

	// Update is called once per frame
	void Update () {
	
	}
}
