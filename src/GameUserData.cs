/*
 * Holds the signed-in player's parameters and exposes values derived from them. Ratings and magic
 * stone counts fall back to 0 when their parameter object is null, and the displayed title prefers
 * the special title. ReloadByJson replaces the user parameters from a "user" object. SignInSync
 * fills wallpaper, picture, agreed terms versions and the three titles from the sign-in map.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUserData {
	public UserParam user = new UserParam();
	public UserMagicStoneParam magicStone = new UserMagicStoneParam();

	public CentralAiMatchingParam centralAiMatchingParam = new CentralAiMatchingParam();

	public GameUserData() {
	}

	public int rating {
		get {
			return (this.user != null ? this.user.rating : 0);
		}
	}
	
	public int aiRating {
		get {
			return (this.centralAiMatchingParam != null ? this.centralAiMatchingParam.ai_rating : 0);
		}
	}
	public long fsPoint{ get; set; }
	
	public long money {
		get {
			return this.user.money;
		}
	}

	public int freeMagicStone {
		get {
			return (this.magicStone != null ? this.magicStone.free_magic_stone : 0);
		}
	}

	public int chargeMagicStone {
		get {
			return (this.magicStone != null ? this.magicStone.charge_magic_stone : 0);
		}
	}

	public int totalMagicStone {
		get {
			// The sum of the two null-guarded counts; for example, 30 free plus 20 charged gives
			// 50.
			return this.freeMagicStone + this.chargeMagicStone;
		}
	}
	
	public int agreedTermsOfVersion { get; private set; }
	public int agreedBillingTermsOfVersion { get; private set; }
	
	public TitleParam title {
		// A special title always wins when set. Otherwise the general title is shown, even if that
		// is null too.
		get { return(specialTitle == null? generalTitle: specialTitle); }
	}
	
	public TitleParam generalTitle { get; set; }
	public TitleParam specialTitle { get; set; }
	public TitleParam tournamentTitle { get; private set; }

	public int adContinuableCount { get; set; }
	public bool isUnlockedMultiBattle { get; set; }
	public bool isUnlockedAutoBattle { get; set; }

	public bool isUnlockedSurpriseRoulette { get; set; }

	public void Initialize(){
	}
	
	public void ReloadByJson(string json){
		var paramManager=GameManager.GetInstance().GetParamManager();
		var mapList = (Dictionary<string, object>)(MiniJSON.Json.Deserialize(json));

		// Only a non-null "user" entry replaces user. Otherwise the existing object is kept.
		if (mapList.ContainsKey ("user") && mapList ["user"] != null) {
			IDictionary value = mapList.Get("user") as IDictionary;
			this.user = paramManager.LoadParamByJSON<UserParam>(value);
		}
	}


	//! サインイン処理
	public IEnumerator SignIn(string text){
		SignInSync (text);
		yield return null;
	}
	
	//! サインイン処理(同期)
	public void SignInSync(string text){
		IDictionary<string, object> mapDataList = (Dictionary<string, object>)(MiniJSON.Json.Deserialize (text));
		SignInSync (mapDataList);
	}
	
	//! サインイン処理(同期)
	public void SignInSync(IDictionary<string, object> mapDataList){
		// Each value is cast to string and parsed. A missing key uses the supplied default "0",
		// giving 0, while a stored non-string value makes the cast throw.
		this.user.wallpaper_id=int.Parse((string)mapDataList.GetOrDefault("wallpaper_id","0"));
		this.user.hero_picture_id=int.Parse((string)mapDataList.GetOrDefault("hero_picture_id","0"));
		this.agreedTermsOfVersion = int.Parse((string)mapDataList.GetOrDefault("agreed_terms_of_version", "0"));
		this.agreedBillingTermsOfVersion = int.Parse((string)mapDataList.GetOrDefault("agreed_billing_terms_of_version", "0"));
		this.generalTitle = LoadTitle(mapDataList, "general_title");
		this.specialTitle = LoadTitle(mapDataList, "special_title");
		this.tournamentTitle = LoadTitle(mapDataList, "tournament_title");
	}

	/// <summary>
	/// A dictionary value is converted through the param manager, and any other value is cast
	/// directly. An absent key therefore yields the empty TitleParam passed as the default, and a
	/// stored null yields null.
	/// </summary>
	private TitleParam LoadTitle(IDictionary<string, object> mapDataList, string key){
		object value = mapDataList.GetOrDefault(key, new TitleParam());
		IDictionary dict = value as IDictionary;
		if (dict != null) {
			return GameManager.GetInstance().GetParamManager().LoadParamByJSON<TitleParam>(dict);
		}
		return (TitleParam)value;
	}
}
