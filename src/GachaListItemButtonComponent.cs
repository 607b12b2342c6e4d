using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using SpriteStudioForUnity;

public class GachaListItemButtonComponent : BaseMonoBehaviour
{
	[SerializeField]
	private MhtbButton m_button;
	[SerializeField]
	private UISprite m_buttonSprite;
	[SerializeField]
	private UISprite m_typeSprite;
	[SerializeField]
	private UITable m_countTable;
	[SerializeField]
	private UILabel m_countLabel;
	[SerializeField]
	private UILabel m_unitLabel;
	[SerializeField]
	private UILabel m_label;

	private GachaMenuDefine.GachaItemInfo m_info;
	private GachaDetailParam m_detail;

	private SpriteStudioEventCtrl m_spriteStudioEventCtrl;
	private int m_gachaTicketCount;
	private int m_premium;
	private int m_expectation;

	/// <summary>
	/// 自身を生成して返す
	/// </summary>
	public static GachaListItemButtonComponent Generate()
	{
		var path = "Scene/Gacha/GachaListItemButton";
		var go = ResourceUtility.InstantiatePrefab( path );
		var component = go.GetComponent<GachaListItemButtonComponent>();
		return component;
	}

	public void Reload( GachaMenuDefine.GachaItemInfo info, GachaDetailParam detail )
	{
		var paramManager = GameManager.GetInstance().GetParamManager();
		m_info = info;
		m_detail = detail;

		m_label.text = detail.button_display_text.ToString();

		switch( (CONSUMPTION_TYPE)detail.consumption_type )
		{
			case CONSUMPTION_TYPE.MAGIC_STONE:
				m_buttonSprite.spriteName = "gacha_btn_red_off";
				m_button.ReloadSprite( m_buttonSprite.spriteName );
				m_typeSprite.spriteName = "gacha_icon_gem";
				m_countLabel.text = paramManager.GetMessage( "IDC_TEXT_0000439", detail.number_of_consumption );
				m_countTable.Reposition();

				m_countLabel.effectColor = FSColorUtility.ToColor( "#642B1FFF" );
				m_label.effectColor = FSColorUtility.ToColor( "#400000FF" );

				m_button.SetAction( () => TryPurchaseGacha( detail ) );
				break;
			case CONSUMPTION_TYPE.TICKET:
				m_buttonSprite.spriteName = "gacha_btn_tellow_off";
				m_button.ReloadSprite( m_buttonSprite.spriteName );
				m_typeSprite.spriteName = "gacha_icon_ticket";
				m_countLabel.text = paramManager.GetMessage( "IDC_TEXT_0000441", detail.number_of_consumption.ToString() );
				m_countTable.Reposition();
				m_countLabel.effectColor = FSColorUtility.ToColor( "#5F330DFF" );
				m_label.effectColor = FSColorUtility.ToColor( "#4E3000FF" );
				m_button.SetAction( () => TryPurchaseGacha( detail ) );

				// ガチャチケット持ってるか

				var item = info.userItemList.Find( x => x.item_id == detail.ticket_id );
				m_gachaTicketCount = item == null ? 0 : item.count;
				m_button.SetEnabled( detail.number_of_consumption <= m_gachaTicketCount );
				break;
		}
	}

	public void Reload()
	{
		if( m_info != null && m_detail != null )
		{
			Reload( m_info, m_detail );
		}
	}


	public void TryPurchaseGacha( GachaDetailParam detail )
	{
		var gameUserData = GameManager.GetInstance().GetGameDataManager().GetUserData();
		var guiMgr = GameManager.GetInstance().GetGUIManager();
		var consunptionType = (CONSUMPTION_TYPE)detail.consumption_type;

		var paramManager = GameManager.GetInstance().GetParamManager();


		Action<string, string, int> f = ( itemName, messageId, numberOfUsersConsumption ) =>
		{
			var arg = new object[] { itemName, detail.number_of_consumption, m_info.gacha.title, NumberUtility.AddComma( numberOfUsersConsumption ) };
			guiMgr.GenerateConfirmWindow( messageId, ( isOK ) =>
			{
				if( !isOK )
				{
					return;
				}
				_RequestPurchaseGacha( detail );
			},
			"IDC_TEXT_0000420", "IDC_TEXT_0000419", true, arg
			);
		};

		switch( consunptionType )
		{
			case CONSUMPTION_TYPE.MAGIC_STONE:
				if( detail.number_of_consumption > gameUserData.totalMagicStone )
				{
					guiMgr.GenerateAlertWindow( "IDC_TEXT_0000422", "IDC_TEXT_0000424", _PurchaseGem );
					break;
				}

				f( paramManager.GetMessage( "IDC_TEXT_0000269" ), "IDC_TEXT_0000418", gameUserData.totalMagicStone );

				break;
			case CONSUMPTION_TYPE.TICKET:
				var item = paramManager.GetItemParam( detail.ticket_id );
				f( item.name, "IDC_TEXT_0000421", m_gachaTicketCount );

				break;
		}
	}

	private void _PurchaseGem()
	{
		var scene = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		if( scene != null )
		{
			scene.OnClickGemPurchaseBtn();
		}
	}

	private void _RequestPurchaseGacha( GachaDetailParam detail )
	{
		var soundManager = GameManager.GetInstance().GetSoundManager();
		soundManager.GenerateSE( 217 );
		var networkMgr = GameManager.GetInstance().GetNetwork();
		var gameSystemData = GameManager.GetInstance().GetGameDataManager().GetSystemData();

		var form = new WWWForm();
		form.AddField( "session_id", gameSystemData.GetSessionId() );
		form.AddField( "master_version", gameSystemData.GetMasterVersion() );
		form.AddField( "gacha_detail_id", detail.id );

		networkMgr.RequestConnection( "api/gacha/draw", form, _OnPurchasedGacha, null, true );
	}

	private void _OnPurchasedGacha( string json )
	{
		var paramManager = GameManager.GetInstance().GetParamManager();

		var jsonResult = (Dictionary<string, object>)Json.Deserialize( json );
		m_info.resultText = paramManager.GetMessage( jsonResult.Get( "result_text" ).ToString() );
		m_premium = int.Parse( jsonResult.Get( "premium" ).ToString() );
		m_expectation = int.Parse( jsonResult.Get( "expectation" ).ToString() );

		// ユーザー情報
		var userJson = jsonResult.Get( "user" ) as IDictionary;
		var userParam = paramManager.LoadParamByJSON<UserParam>( userJson );

		// 結晶
		var magicStoneJson = jsonResult.Get( "user_magic_stone" ) as IDictionary;
		var magicStoneParam = paramManager.LoadParamByJSON<UserMagicStoneParam>( magicStoneJson );

		var scene = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		if( scene != null )
		{
			scene.UpdateUserParam( userParam, magicStoneParam );
		}

		// アイテム所持情報
		var userItemListJson = jsonResult.Get( "user_item_list" ) as IList;
		m_info.userItemList = paramManager.LoadParamListByJSON<UserItemParam>( userItemListJson );

		var gachaResultListJson = jsonResult.Get( "gacha_result_list" ) as IList;
		var gachaResults = paramManager.LoadParamListByJSON<GachaMenuDefine.GachaResult>( gachaResultListJson );

		var isCharaGacha = _IsCharaGacha( gachaResults );
		if( isCharaGacha )
		{
			var userHeroListJson = jsonResult["user_hero_list"] as IList;
			var userHeroList = paramManager.LoadParamListByJSON<UserHeroParam>( userHeroListJson );
			_SetCharaEffect( gachaResults, userHeroList );
		}
		else
		{
			_SetBuguEffect( gachaResults );
		}
	}

	private bool _IsCharaGacha( List<GachaMenuDefine.GachaResult> result )
	{
		foreach( var i in result )
		{
			switch( (GachaMenuDefine.GachaResultType)i.result_type )
			{
				case GachaMenuDefine.GachaResultType.NEW_CHARA:
				case GachaMenuDefine.GachaResultType.HAD_CHARA_MAX_MERIT:
				case GachaMenuDefine.GachaResultType.HAD_CHARA_ADD_MERIT:
					return true;
				case GachaMenuDefine.GachaResultType.WEAPON:
				case GachaMenuDefine.GachaResultType.ARMOR:
				case GachaMenuDefine.GachaResultType.ATTACHMENT:
					return false;
			}
		}
		return false;
	}

	private void _SetCharaEffect( List<GachaMenuDefine.GachaResult> result, List<UserHeroParam> userHeroParamList )
	{
		var mainmenu = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		mainmenu.SetActiveMainIconList( false );
		var sceneManager = GameManager.GetInstance().GetSceneManager();
		var mainMenu = sceneManager.GetScene() as MainMenuScene;
		if( mainMenu != null )
		{
			mainMenu.SetHomeBtnEffect( false );
		}

		m_spriteStudioEventCtrl = SpriteStudioEventCtrl.Initialize( "charass", 639, SpriteStudioEventCtrl.GENERATE_MODE.ASSET_BUNDLE );
		var tex = new SpriteStudioReplaceTexture();
		if( m_expectation == 1 )
		{
			tex.dic.Add( "tue02", Resources.Load<Texture>( "SpriteStudio/Texture/toumei" ) );
		}
		else if( m_expectation == 2 )
		{
			tex.dic.Add( "book", Resources.Load<Texture>( "SpriteStudio/Texture/toumei" ) );
		}
		else
		{
			tex.dic.Add( "tue02", Resources.Load<Texture>( "SpriteStudio/Texture/toumei" ) );
			tex.dic.Add( "book", Resources.Load<Texture>( "SpriteStudio/Texture/toumei" ) );
		}

		SoundCtrl loopSe = null;
		m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 0, 144, false, true, tex, null, 0, 0f, () =>
		{
			loopSe = SoundManager.GetInstance().GenerateSE( 260 );
		} ) );

		m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 145, 159, true, true, null, null, 0, 0f, () =>
		{
			if( loopSe != null )
			{
				loopSe.RequestDestroy();
			}
		} ) );

		if( m_premium > 0 )
		{
			if( m_premium == 1 )
			{
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 160, 160, false, false, null, null, 0, 0f, () =>
				{
					m_spriteStudioEventCtrl.gameObject.SetActive( false );
					m_spriteStudioEventCtrl.SetStop( true );
					PortentEffectHelper.ShowPortentEffect( PortentEffectHelper.EffectType.premium01, () =>
					{
						m_spriteStudioEventCtrl.SetStop( false );
						m_spriteStudioEventCtrl.gameObject.SetActive( true );
					} );
				} ) );
			}
			else if( m_premium == 2 )
			{
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 160, 160, false, false, null, null, 0, 0f, () =>
				{
					m_spriteStudioEventCtrl.gameObject.SetActive( false );
					m_spriteStudioEventCtrl.SetStop( true );
					PortentEffectHelper.ShowPortentEffect( PortentEffectHelper.EffectType.premium02, () =>
					{
						m_spriteStudioEventCtrl.SetStop( false );
						m_spriteStudioEventCtrl.gameObject.SetActive( true );
					} );
				} ) );
			}
			else
			{
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 160, 160, false, false, null, null, 0, 0f, () =>
				{
					m_spriteStudioEventCtrl.gameObject.SetActive( false );
					m_spriteStudioEventCtrl.SetStop( true );
					PortentEffectHelper.ShowPortentEffect( PortentEffectHelper.EffectType.premium03, () =>
					{
						m_spriteStudioEventCtrl.SetStop( false );
						m_spriteStudioEventCtrl.gameObject.SetActive( true );
					} );
				} ) );
			}
		}
		else
		{
			m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 160, 170, false, true, null, null, 0, 0f, null ) );
			var cardGetParam = new SpriteStudioSoundParamList( 0, 0f, 0f, true, 0 );
			cardGetParam.AddParam( 242 );
			m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 170, 310, false, true, null, cardGetParam, 0, 0f, null ) );
			var cardSetParam = new SpriteStudioSoundParamList( 0, 0f, 0f, true, 0 );
			cardSetParam.AddParam( 243 );
			m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 311, 360, false, true, null, cardSetParam, 0, 0f, null ) );
		}

		var rarity = 1;
		var paramManager = GameManager.GetInstance().GetParamManager();
		foreach( var i in result )
		{
			var heroParam = paramManager.GetHeroParam( i.id );
			var heroPictureParamList = paramManager.GetHeroPictureParamList( heroParam.id );
			var texData = new SpriteStudioReplaceTexture();

			switch( (GachaMenuDefine.GachaResultType)i.result_type )
			{
				case GachaMenuDefine.GachaResultType.NEW_CHARA:
				case GachaMenuDefine.GachaResultType.HAD_CHARA_MAX_MERIT:
				case GachaMenuDefine.GachaResultType.HAD_CHARA_ADD_MERIT:
					if( heroPictureParamList.Count > 0 )
					{
						MahotobiUtility.GetHeroStandTexture( heroPictureParamList[0].resource_id, ( obj ) =>
						{
							texData.dic.Add( "character", obj as Texture );
						} );
						MahotobiUtility.GetWallPapperTexture( heroParam.wallpaper_id, ( obj ) =>
						{
							texData.dic.Add( "haikei_kyara", obj as Texture );
						} );
						texData.dic.Add( "haikei_door", MahotobiUtility.GetHeroGachaDoorTexture( heroParam.wallpaper_id ) );
						rarity = heroParam.rarity;
					}
					break;
				case GachaMenuDefine.GachaResultType.WEAPON:
				case GachaMenuDefine.GachaResultType.ARMOR:
				case GachaMenuDefine.GachaResultType.ATTACHMENT:
					DebugLog.LogError( "ガチャ演出の間違い。（キャラガチャ）" );
					break;
			}

			var os = "android";
			#if UNITY_ANDROID
			os = "android";
			#elif UNITY_IOS
			os = "ios";
			#endif

			var cardSe = 185;
			switch( rarity )
			{
				case 1:
					cardSe = 186;
					texData.dic.Add( "syasen", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/syasen_04" ) );
					texData.dic.Add( "vfx", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/vfx_04" ) );
					texData.dic.Add( "newcharactacterget", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/character get_04" ) );
					break;
				case 2:
					cardSe = 186;
					texData.dic.Add( "syasen", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/syasen_03" ) );
					texData.dic.Add( "vfx", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/vfx_03" ) );
					texData.dic.Add( "newcharactacterget", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/character get_03" ) );
					break;
				case 3:
					cardSe = 265;
					texData.dic.Add( "syasen", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/syasen_02" ) );
					texData.dic.Add( "vfx", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/vfx_02" ) );
					texData.dic.Add( "newcharactacterget", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/character get_02" ) );
					break;
				case 4:
					cardSe = 187;
					texData.dic.Add( "syasen", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/syasen_01" ) );
					texData.dic.Add( "vfx", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/vfx_01" ) );
					texData.dic.Add( "newcharactacterget", Resources.Load<Texture>( "SpriteStudio/Texture/" + os + "/character get_01" ) );
					break;
			}

			var cardSetParam = new SpriteStudioSoundParamList( 0, 0f, 0f, true, 0 );
			cardSetParam.AddParam( 32, 0f, 0f, true, heroParam.voice_group_id );
			cardSetParam.AddParam( cardSe );

			m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 361, 519, false, true, texData, cardSetParam, 0, 0f, null ) );
		}

		m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 520, 639, true, true, null, null, 0, 0f, null ) );

		var blackBoard = ResourceUtility.InstantiatePrefab( "Scene/Common/BlackBoard" );
		var go = ResourceUtility.InstantiatePrefab( "Scene/Common/Stopper" );
		m_spriteStudioEventCtrl.Play( () =>
		{
			NGUITools.Destroy( go );
			NGUITools.Destroy( blackBoard );
			mainmenu.SetActiveMainIconList( true );
			if( mainMenu != null )
			{
				mainMenu.SetHomeBtnEffect( true );
			}
			Resources.UnloadUnusedAssets();
			if( result.Count > 1 )
			{
				GachaResultMultiWindow.Show( m_info, result );
			}
			else
			{
				GachaResultCharaWindow.Show( m_info, result, userHeroParamList );
			}
		} );
	}

	private void _SetBuguEffect( List<GachaMenuDefine.GachaResult> result )
	{
		var paramManager = GameManager.GetInstance().GetParamManager();
		var mainmenu = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
		mainmenu.SetActiveMainIconList( false );
		var sceneManager = GameManager.GetInstance().GetSceneManager();
		var mainMenu = sceneManager.GetScene() as MainMenuScene;
		if( mainMenu != null )
		{
			mainMenu.SetHomeBtnEffect( false );
		}

		m_spriteStudioEventCtrl = SpriteStudioEventCtrl.Initialize( "bugu", 783, SpriteStudioEventCtrl.GENERATE_MODE.ASSET_BUNDLE );
		var tex = new SpriteStudioReplaceTexture();
		if( m_expectation == 1 )
		{
			tex.dic.Add( "tue", Resources.Load<Texture>( "SpriteStudio/Texture/toumei" ) );
		}
		else if( m_expectation == 2 )
		{
			tex.dic.Add( "goggles", Resources.Load<Texture>( "SpriteStudio/Texture/toumei" ) );
		}
		else
		{
			tex.dic.Add( "tue", Resources.Load<Texture>( "SpriteStudio/Texture/toumei" ) );
			tex.dic.Add( "goggles", Resources.Load<Texture>( "SpriteStudio/Texture/toumei" ) );
		}
		var param = new SpriteStudioSoundParamList( 178 );
		m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 0, 59, false, false, tex, param, 0, 0f, null ) );
		m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 60, 92, true, true, null, null, 0, 0f, null ) );

		if( m_premium > 0 )
		{
			if( m_premium == 1 )
			{
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 93, 93, false, false, null, null, 0, 0f, () =>
				{
					m_spriteStudioEventCtrl.gameObject.SetActive( false );
					m_spriteStudioEventCtrl.SetStop( true );
					PortentEffectHelper.ShowPortentEffect( PortentEffectHelper.EffectType.premium01, () =>
					{
						m_spriteStudioEventCtrl.SetStop( false );
						m_spriteStudioEventCtrl.gameObject.SetActive( true );
					} );
				} ) );
			}
			else if( m_premium == 2 )
			{
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 93, 93, false, false, null, null, 0, 0f, () =>
				{
					m_spriteStudioEventCtrl.gameObject.SetActive( false );
					m_spriteStudioEventCtrl.SetStop( true );
					PortentEffectHelper.ShowPortentEffect( PortentEffectHelper.EffectType.premium02, () =>
					{
						m_spriteStudioEventCtrl.SetStop( false );
						m_spriteStudioEventCtrl.gameObject.SetActive( true );
					} );
				} ) );
			}
			else
			{
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 93, 93, false, false, null, null, 0, 0f, () =>
				{
					m_spriteStudioEventCtrl.gameObject.SetActive( false );
					m_spriteStudioEventCtrl.SetStop( true );
					PortentEffectHelper.ShowPortentEffect( PortentEffectHelper.EffectType.premium03, () =>
					{
						m_spriteStudioEventCtrl.SetStop( false );
						m_spriteStudioEventCtrl.gameObject.SetActive( true );
					} );
				} ) );
			}
		}
		else
		{
			m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 93, 214, false, true, null, new SpriteStudioSoundParamList( 179, 0.8f ), 0, 0f, null ) );

			var rarity = 1;
			foreach( var i in result )
			{
				switch( (GachaMenuDefine.GachaResultType)i.result_type )
				{
					case GachaMenuDefine.GachaResultType.NEW_CHARA:
					case GachaMenuDefine.GachaResultType.HAD_CHARA_MAX_MERIT:
					case GachaMenuDefine.GachaResultType.HAD_CHARA_ADD_MERIT:
						DebugLog.LogError( "ガチャ演出の間違い。（武具ガチャ）" );
						break;

					case GachaMenuDefine.GachaResultType.WEAPON:
						var weaponParam = paramManager.GetWeaponParam( i.id );
						rarity = weaponParam.rarity;
						break;

					case GachaMenuDefine.GachaResultType.ARMOR:
					case GachaMenuDefine.GachaResultType.ATTACHMENT:
						var armorParam = paramManager.GetArmorParam( i.id );
						rarity = armorParam.rarity;
						break;
				}
			}

			var cardSe = 185;
			switch( rarity )
			{
				case 1:
					cardSe = 185;
					break;
				case 2:
					cardSe = 185;
					break;
				case 3:
					cardSe = 186;
					break;
				case 4:
					cardSe = 187;
					break;
			}

			if( result.Count == 0 )
			{
				DebugLog.LogError( "ガチャ結果が0件" );
				return;
			}
			if( result.Count > 1 )
			{
				var multiParam = new SpriteStudioSoundParamList( 0, 0f, 0f, true, 0 );
				multiParam.AddParam( 188 );
				multiParam.AddParam( cardSe, 2.5f, 0f, true, 0 );
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 410, 567, false, true, null, multiParam, 0, 0f, null ) );
			}
			else
			{
				var singleParam = new SpriteStudioSoundParamList( 0, 0f, 0f, true, 0 );
				singleParam.AddParam( 189 );
				singleParam.AddParam( cardSe, 4.2f, 0f, true, 0 );
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 215, 409, false, true, null, singleParam, 0, 0f, null ) );
			}
		}

		var effectRarity = 1;
		var uiGacha = ResourceUtility.InstantiatePrefab( "Scene/Gacha/UIGacha" );
		var gachaEffect = uiGacha != null ? uiGacha.GetComponent<GachaEffectUIComponent>() : null;

		foreach( var i in result )
		{
			System.Action onPlayEnd = null;
			switch( (GachaMenuDefine.GachaResultType)i.result_type )
			{
				case GachaMenuDefine.GachaResultType.NEW_CHARA:
				case GachaMenuDefine.GachaResultType.HAD_CHARA_MAX_MERIT:
				case GachaMenuDefine.GachaResultType.HAD_CHARA_ADD_MERIT:
					DebugLog.LogError( "ガチャ演出の間違い。（武具ガチャ）" );
					break;

				case GachaMenuDefine.GachaResultType.WEAPON:
					var weaponParam = paramManager.GetWeaponParam( i.id );
					effectRarity = weaponParam.rarity == 0 ? 1 : weaponParam.rarity;
					onPlayEnd = () =>
					{
						if( gachaEffect != null )
						{
							gachaEffect.StartEffectByWeaponId( weaponParam.id );
						}
					};
					break;

				case GachaMenuDefine.GachaResultType.ARMOR:
				case GachaMenuDefine.GachaResultType.ATTACHMENT:
					var armorParam = paramManager.GetArmorParam( i.id );
					effectRarity = armorParam.rarity == 0 ? 1 : armorParam.rarity;

					onPlayEnd = () =>
					{
						if( gachaEffect != null )
						{
							gachaEffect.StartEffectByArmorId( armorParam.id );
						}
					};
					break;
			}

			switch( effectRarity )
			{
				case 1:
					m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 732, 781, false, true, null, new SpriteStudioSoundParamList( 181 ), 0, 0f, onPlayEnd ) );
					break;
				case 2:
					m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 678, 727, false, true, null, new SpriteStudioSoundParamList( 182 ), 0, 0f, onPlayEnd ) );
					break;
				case 3:
					m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 624, 673, false, true, null, new SpriteStudioSoundParamList( 183 ), 0, 0f, onPlayEnd ) );
					break;
				case 4:
					m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 570, 619, false, true, null, new SpriteStudioSoundParamList( 184 ), 0, 0f, onPlayEnd ) );
					break;
				default:
					m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 732, 781, false, true, null, new SpriteStudioSoundParamList( 181 ), 0, 0f, onPlayEnd ) );
					break;
			}
		}

		switch( effectRarity )
		{
			case 1:
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 783, 783, true, true, null, null, 0, 0f, null ) );
				break;
			case 2:
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 728, 728, true, true, null, null, 0, 0f, null ) );
				break;
			case 3:
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 674, 674, true, true, null, null, 0, 0f, null ) );
				break;
			case 4:
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 620, 620, true, true, null, null, 0, 0f, null ) );
				break;
			default:
				m_spriteStudioEventCtrl.AddEvent( SpriteStudioEvent.Create( 783, 783, true, true, null, null, 0, 0f, null ) );
				break;
		}

		var blackBoard = ResourceUtility.InstantiatePrefab( "Scene/Common/BlackBoard" );
		var go = ResourceUtility.InstantiatePrefab( "Scene/Common/Stopper" );
		m_spriteStudioEventCtrl.Play( () =>
		{
			NGUITools.Destroy( blackBoard );
			NGUITools.Destroy( go );
			NGUITools.Destroy( uiGacha );
			if( mainMenu != null )
			{
				mainMenu.SetHomeBtnEffect( true );
			}
			mainmenu.SetActiveMainIconList( true );
			if( result.Count > 1 )
			{
				GachaResultMultiWindow.Show( m_info, result );
			}
			else
			{
				GachaResultEquipWindow.Show( m_info, result );
			}
		} );
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// アイコン名をフォーマットで返す。
	/// 例　（ChrIC_1）　
	/// </summary>
	private string _GetIconNameFormat( MenuDefine.ATLAS_TYPE type )
	{
		switch( type )
		{
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR:
				return "ChrIC";
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR_STAND:
				return "ChrThIC";
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_BG:
				return "BGIC";
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_WEP:
				return "WepIC";
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_HEAD:
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_BODY:
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ATACH:
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ACCE:
				return "ArIC";
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_SKILL:
				return "sk";
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_ITEM:
				return "IC";
			case MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_COMMON:
				return string.Empty;
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// アイテムIDを元にアトラスの中からアイコンを一致させ返す
	/// </summary>
	private Texture2D _GetAtlasTextuer( UIAtlas itemIconAtlas, string itemIconSpriteName )
	{
		var textuerData = itemIconAtlas.GetSprite( itemIconSpriteName );
		if( textuerData != null )
		{
			var copyAtlasTexture = itemIconAtlas.spriteMaterial.mainTexture as Texture2D;
			var copyAtlasCopiePrefTexture = new Texture2D( copyAtlasTexture.width, copyAtlasTexture.height );
			var cutSize = textuerData.width;
			var heightPos = 0;
			var widthPos = ( textuerData.width - textuerData.height ) / 2;
			if( textuerData.width < textuerData.height )
			{
				cutSize = textuerData.height;
				heightPos = ( textuerData.height - textuerData.width ) / 2;
				widthPos = 0;
			}
			var cutTexture = new Texture2D( cutSize, cutSize );
			copyAtlasCopiePrefTexture.LoadRawTextureData( copyAtlasTexture.GetRawTextureData() );
			copyAtlasCopiePrefTexture.Apply();
			var cutData = copyAtlasCopiePrefTexture.GetPixels( textuerData.x, copyAtlasTexture.height - textuerData.y - textuerData.height, textuerData.width, textuerData.height );
			for( int h = 0; h < cutTexture.width; h++ )
			{
				for( int i = 0; i < cutTexture.height; i++ )
				{
					cutTexture.SetPixel( h, i, Color.clear );
				}
			}

			for( int h = 0; h < textuerData.width; h++ )
			{
				for( int i = 0; i < textuerData.height; i++ )
				{
					cutTexture.SetPixel( h + heightPos, i + widthPos, cutData[h + i * textuerData.width] );
				}
			}
			cutTexture.Apply();
			DestroyObject( copyAtlasCopiePrefTexture );
			return cutTexture;
		}

		return null;
	}
}
