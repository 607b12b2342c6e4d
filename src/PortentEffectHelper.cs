/*
 * Plays one of several pre-gacha teaser animations, chosen by an enum, and then returns control
 * through a callback supplied by the caller. ShowPortentEffect first rejects None and any value at
 * or above Max by calling the callback at once. For every other value it draws one hero id at
 * random from the premium collection, and all the cases share that id. Each of the four premium
 * cases builds a SpriteStudio event timeline from frame-range events that carry sound parameter
 * lists or delegates, then plays it. When the timeline completes, the case releases its hero view
 * and any sound handle it kept, calls the callback, and only then restores the BGM. The cut-in
 * case loads an asset bundle keyed by the hero id and calls the callback from the end handler of
 * the loaded animation, or directly when nothing was loaded.
 */
using UnityEngine;
using CharacterDefine;

/// <summary>
/// 予兆演出ヘルパー
/// </summary>
public class PortentEffectHelper
{
	/// <summary>
	/// 演出タイプ
	/// </summary>
	public enum EffectType
	{
		None,		// 無し

		premium01,	// プレミアム81のガチャ予兆(象編)
		premium02,	// プレミアム81のガチャ予兆(猫編)
		premium03,	// プレミアム81のガチャ予兆(ライオン編)
		premium04,	// プレミアム81のガチャ予兆(優ちゃん編)
		heroCutIn,	// ガチャキャラのカットイン予兆

		/// <summary>
		/// Max marks the number of entries. Values at or past it are treated like None: no effect
		/// plays and only the callback runs.
		/// </summary>
		Max			// 最大数
	}

	/// <summary>
	/// 演出の再生を行う
	/// </summary>
	/// <param name="effectType"></param>
	/// <param name="callback"></param>
	public static void ShowPortentEffect(EffectType effectType, System.Action callback)
	{
		// 不正な値のチェック
		if(effectType >= EffectType.Max || effectType == EffectType.None)
		{
			// Invalid input returns right after the callback, without pausing or fading the BGM,
			// so the caller resumes at once with the sound state untouched.
			if(callback != null)
			{
				callback();
			}
			return;
		}

		// プレミアムキャラからランダム抽出
		int randIndex   = FSRandom.Range(0, Constants.GACHA_PREMIUM_HEROS_ID_COLLECTION.Count);
		// The hero is drawn before the switch so that the name voice and PlayGoUp in each premium
		// case use the same id, and the cut-in case builds its bundle key from it. The collection
		// must hold at least one id, because any index into an empty collection is out of range.
		int premiumHeroId = Constants.GACHA_PREMIUM_HEROS_ID_COLLECTION[randIndex];

		// 予兆タイプ分岐
		switch(effectType)
		{
			// プレミアム01
			case EffectType.premium01:
			{
				// 他SEとかぶらないようにBGM小鳥囀り一時停止
				SoundManager.GetInstance().GetBgmCtrl().Pause();

				// The hero view is instantiated up front but is driven only by the final event. It
				// is destroyed in the Play completion delegate.
				GameObject heroView = ResourceUtility.InstantiatePrefab("Scene/Character/HeroView", true);

				// スタジオ演出ファイル作成
				SpriteStudioEventCtrl stEventCtrl = SpriteStudioEventCtrl.Initialize("premium01", 790, SpriteStudioEventCtrl.GENERATE_MODE.ASSET_BUNDLE);

				// This list is built with the five-argument constructor and then filled by
				// AddParam, while the next event passes a single id straight to the constructor.
				SpriteStudioSoundParamList se01Params = new SpriteStudioSoundParamList(0, 0f, 0f, true, 0);
				se01Params.AddParam(266);
				// 鍵盤
				stEventCtrl.AddEvent(SpriteStudioEvent.Create(   0, 222, false, false, null, se01Params));
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 223, 431, false, false, null, new SpriteStudioSoundParamList(267)));
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 432, 481, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(268);
				}));
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 482, 500, false, false));
				// 鍵盤から白く光る
				SoundCtrl linkPortentSoundCtrl = null;
				// The SoundCtrl returned here is kept in a local that both this delegate and the
				// completion delegate capture. It stays null until this event fires, which is why
				// completion checks it for null before RequestDestroy.
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 501, 630, false, false, null, null, 0, 0.0f, delegate()
				{
					linkPortentSoundCtrl = SoundManager.GetInstance().GenerateSE(269, 0f, true);
				}));

				SpriteStudioSoundParamList heroNameVoiceParams = new SpriteStudioSoundParamList(0, 0f, 0f, true, 0);
				// The name voice uses the randomly drawn hero, so the announced name matches the
				// hero that PlayGoUp shows in the same final event.
				heroNameVoiceParams.AddParam(37, heroId:premiumHeroId);
				// 画面が真っ白になる
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 631, 790, false, false, null, heroNameVoiceParams, 0, 0.0f, delegate()
				{
					// This last range ends at the frame count passed to Initialize (790 here), so
					// the hero's appearance closes the timeline.
					heroView.GetComponent<HeroViewComponent>().PlayGoUp(premiumHeroId, "anm1000101");
				}));


				// 演出開始
				stEventCtrl.Play(delegate()
				{
					if(linkPortentSoundCtrl != null)
					{
						linkPortentSoundCtrl.RequestDestroy();
					}

					GameObject.Destroy(heroView);
					Resources.UnloadUnusedAssets();

					// The callback runs before UnPause, so any code inside the callback still sees
					// the BGM paused.
					if(callback != null)
					{
						callback();
					}

					// BGM小鳥囀り再開
					SoundManager.GetInstance().GetBgmCtrl().UnPause();
				});

			}
			break;


			case EffectType.premium02:
			{
				// 他SEとかぶらないようにBGM小鳥囀り一時停止
				SoundManager.GetInstance().GetBgmCtrl().Pause();

				// This case follows the same pattern as premium01 on a 1269-frame timeline. Only
				// the sound events before the hero reveal differ.
				GameObject heroView = ResourceUtility.InstantiatePrefab("Scene/Character/HeroView", true);

				// スタジオ演出ファイル作成
				SpriteStudioEventCtrl stEventCtrl = SpriteStudioEventCtrl.Initialize("premium02", 1269, SpriteStudioEventCtrl.GENERATE_MODE.ASSET_BUNDLE);

				// チーズ
				stEventCtrl.AddEvent(SpriteStudioEvent.Create(   0,  80, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(270);
				}));


				// スクラッチ演出
				stEventCtrl.AddEvent(SpriteStudioEvent.Create(  81, 140, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(271);
				}));
				// From here, consecutive ranges alternate between SE 272 and 273, and the fanfare
				// range starting at 396 reuses 272.
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 141, 175, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(272);
				}));
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 176, 205, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(273);
				}));
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 206, 235, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(272);
				}));
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 236, 265, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(273);
				}));
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 266, 295, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(272);
				}));
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 296, 330, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(273);
				}));
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 331, 365, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(272);
				}));
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 366, 395, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(273);
				}));
				// ファンファーレ
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 396, 580, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(272);
				}));


				// にゃあ
				SpriteStudioSoundParamList seCatVoiceParams = new SpriteStudioSoundParamList(0, 0f, 0f, true, 0);
				// The cat voice is tied to the fixed hero id 1000000 rather than the drawn hero,
				// so it sounds the same in every play.
				seCatVoiceParams.AddParam(33, heroId:1000000);
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 581, 910, false, false, null, seCatVoiceParams));

				// 鍵盤
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 911, 1008, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(268);
				}));
				// 鍵盤から白く光る
				SoundCtrl linkPortentSoundCtrl = null;
				// As in premium01, the returned handle is null until this event fires and is
				// released in the completion delegate.
				stEventCtrl.AddEvent(SpriteStudioEvent.Create(1009, 1108, false, false, null, null, 0, 0.0f, delegate()
				{
					linkPortentSoundCtrl = SoundManager.GetInstance().GenerateSE(269, 0f, true);
				}));

				SpriteStudioSoundParamList heroNameVoiceParams = new SpriteStudioSoundParamList(0, 0f, 0f, true, 0);
				heroNameVoiceParams.AddParam(37, heroId:premiumHeroId);
				// 画面が真っ白になる
				stEventCtrl.AddEvent(SpriteStudioEvent.Create(1109, 1269, false, false, null, heroNameVoiceParams, 0, 0.0f, delegate()
				{
					heroView.GetComponent<HeroViewComponent>().PlayGoUp(premiumHeroId, "anm1000101");
				}));


				// 演出開始
				stEventCtrl.Play(delegate()
				{

					if(linkPortentSoundCtrl != null)
					{
						linkPortentSoundCtrl.RequestDestroy();
					}

					GameObject.Destroy(heroView);
					Resources.UnloadUnusedAssets();

					if(callback != null)
					{
						callback();
					}

					// BGM小鳥囀り再開
					SoundManager.GetInstance().GetBgmCtrl().UnPause();
				});

			}
			break;

			// This case uses the same pattern on a 929-frame timeline. Its roar is played through
			// GenerateVoice with the fixed id 1000000 instead of a parameter list.
			case EffectType.premium03:
			{
				// 他SEとかぶらないようにBGM小鳥囀り一時停止
				SoundManager.GetInstance().GetBgmCtrl().Pause();

				GameObject heroView = ResourceUtility.InstantiatePrefab("Scene/Character/HeroView", true);

				// スタジオ演出ファイル作成
				SpriteStudioEventCtrl stEventCtrl = SpriteStudioEventCtrl.Initialize("premium03", 929, SpriteStudioEventCtrl.GENERATE_MODE.ASSET_BUNDLE);

				// チーズ
				stEventCtrl.AddEvent(SpriteStudioEvent.Create(   0, 310, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(270);
				}));
				// がおおおお
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 311, 570, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateVoice(1000000, 39);
				}));
				// ファンファーレ
				stEventCtrl.AddEvent(SpriteStudioEvent.Create( 571, 620, false, false, null, null, 0, 0.0f, delegate()
				{
					SoundManager.GetInstance().GenerateSE(268);
				}));
				// ロゴ
				SoundCtrl linkPortentSoundCtrl = null;
				// Same handle pattern as the other premium cases: it is assigned here and released
				// on completion only if it was set.
				stEventCtrl.AddEvent(SpriteStudioEvent.Create(621, 769, false, false, null, null, 0, 0.0f, delegate()
				{
					linkPortentSoundCtrl = SoundManager.GetInstance().GenerateSE(269, 0f, true);
				}));

				SpriteStudioSoundParamList heroNameVoiceParams = new SpriteStudioSoundParamList(0, 0f, 0f, true, 0);
				heroNameVoiceParams.AddParam(37, heroId:premiumHeroId);
				// 画面が真っ白になる
				stEventCtrl.AddEvent(SpriteStudioEvent.Create(769, 929, false, false, null, heroNameVoiceParams, 0, 0.0f, delegate()
				{
					heroView.GetComponent<HeroViewComponent>().PlayGoUp(premiumHeroId, "anm1000101");
				}));


				// 演出開始
				stEventCtrl.Play(delegate()
				{
					if(linkPortentSoundCtrl != null)
					{
						linkPortentSoundCtrl.RequestDestroy();
					}

					GameObject.Destroy(heroView);
					Resources.UnloadUnusedAssets();

					if(callback != null)
					{
						callback();
					}

					// BGM小鳥囀り再開
					SoundManager.GetInstance().GetBgmCtrl().UnPause();
				});

			}
			break;


			// プレミアム04
			case EffectType.premium04:
			{
				// 他SEとかぶらないようにBGM一時FadeOut
				SoundManager.GetInstance().FadeOutBGM(0.2f);

				// Here the BGM is faded out rather than paused, and completion fades it back in
				// over the same 0.2. A single hero view is reused for the boy, the girl and the
				// drawn hero, and SetActive toggles it between them.
				GameObject heroView = ResourceUtility.InstantiatePrefab("Scene/Character/HeroView", true);
				HeroViewComponent hero = heroView.GetComponent<HeroViewComponent>();

				// スタジオ演出ファイル作成
				SpriteStudioEventCtrl yotyoEventCtrl = SpriteStudioEventCtrl.Initialize("premium04", 749, SpriteStudioEventCtrl.GENERATE_MODE.ASSET_BUNDLE);
				// This range carries neither a sound list nor a delegate.
				yotyoEventCtrl.AddEvent(SpriteStudioEvent.Create(   0,  26, false, false));		// 何もなし
				yotyoEventCtrl.AddEvent(SpriteStudioEvent.Create(  27,  27, false, false, null, null, 0, 0.0f, delegate()		// 男の子
				{
					// This single-frame event stops the controller and clears the stop only in the
					// walk's completion delegate, so the timeline waits for the walk to end. The
					// view is hidden before the timeline resumes.
					yotyoEventCtrl.SetStop(true);
					hero.PlayWalk(
						1000300,
						"anm0090102",
						delegate()
						{
							heroView.SetActive(false);
							yotyoEventCtrl.SetStop(false);
						});
				}));
				SpriteStudioSoundParamList boyVoiceParams = new SpriteStudioSoundParamList(0, 0f, 0f, true, 0);
				boyVoiceParams.AddParam(37, heroId:1000300);
				yotyoEventCtrl.AddEvent(SpriteStudioEvent.Create(  30, 140, false, false, null, boyVoiceParams));
				yotyoEventCtrl.AddEvent(SpriteStudioEvent.Create( 141, 141, false, false, null, null, 0, 0.0f, delegate()		// 女の子
				{
					// The view was hidden after the boy's walk, so it is reactivated before the
					// girl walks.
					heroView.SetActive(true);
					yotyoEventCtrl.SetStop(true);
					hero.PlayWalk(
						1000600,
						"anm0090101",
						delegate()
						{
							heroView.SetActive(false);
							yotyoEventCtrl.SetStop(false);
						});
				}));

				SpriteStudioSoundParamList girlVoiceParams = new SpriteStudioSoundParamList(0, 0f, 0f, true, 0);
				girlVoiceParams.AddParam(37, heroId:1000600);
				yotyoEventCtrl.AddEvent(SpriteStudioEvent.Create( 150, 439, false, false, null, girlVoiceParams));
				yotyoEventCtrl.AddEvent(SpriteStudioEvent.Create( 440, 588, false, false, null, new SpriteStudioSoundParamList(187)));
				SpriteStudioSoundParamList heroNameVoiceParams = new SpriteStudioSoundParamList(0, 0f, 0f, true, 0);
				heroNameVoiceParams.AddParam(37, heroId:premiumHeroId);
				yotyoEventCtrl.AddEvent(SpriteStudioEvent.Create( 589, 749, false, false, null, heroNameVoiceParams, 0, 0.0f, delegate()
				{
					// The view is still hidden after the girl's walk and has to be reactivated
					// before PlayGoUp.
					heroView.SetActive(true);
					hero.PlayGoUp(premiumHeroId, "anm1000101");
				}));

				// 演出開始
				yotyoEventCtrl.Play(delegate()
				{
					// No extra sound handle is kept in this case, so cleanup covers only the view
					// and unused assets. The callback still runs before the BGM fades back in.
					GameObject.Destroy(heroView);
					Resources.UnloadUnusedAssets();

					if(callback != null)
					{
						callback();
					}

					// BGM再開
					SoundManager.GetInstance().FadeInBGM(0.2f);
				});

			}
			break;

			// ガチャキャラのカットイン予兆
			case EffectType.heroCutIn:
			{
				// カットイン
				string bundleKey = string.Format ("cutin_{0}", premiumHeroId);

				// The cut-in neither pauses nor fades the BGM. Its SE and voice play through
				// GameManager's SoundManager once the load returns, whether or not an object was
				// loaded.
				AssetBundleUtility.LoadCompressedAssetFromPersistentData (bundleKey, delegate (Object obj) {
					SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
					ParameterManager paramManager = GameManager.GetInstance().GetParamManager ();

					HeroParam paramHero = paramManager.GetHeroParam (premiumHeroId);

					soundManager.GenerateSE(141);
					// The voice is chosen by the hero's voice_group_id from its parameters, not by
					// the raw hero id.
					soundManager.GenerateVoice(paramHero.voice_group_id, 22);
					if (obj != null) {
						GameObject cutInObject = Object.Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;
						var root = cutInObject.GetComponentInChildren<Script_SpriteStudio_PartsRoot>();
						if(null != root)
						{
							// The parts root is set to play once from offset frame 0 with the end
							// offset shown. FunctionPlayEnd then unloads unused assets, destroys
							// the instance and calls the callback.
							root.OffsetFrameStart = 0;
							root.OffsetFrameEnd = -79;
							root.PlayTimes = 1;
							root.FunctionPlayEnd =  delegate(GameObject l_go_TopParts) {

								Resources.UnloadUnusedAssets();
								Object.Destroy(cutInObject);

								if(callback != null)
								{
									callback();
								}

								return true;
							};
						}
					} else {
						// When no object is loaded, the SE and voice have already been requested,
						// and the callback is called immediately.
						if(callback != null)
						{
							callback();
						}
					}

				});
			}
			break;

			default:
			{
				// Only values that pass the range check but match no case reach here, for example
				// (EffectType)(-1), which is neither None nor at or above Max. The callback still
				// runs, so the caller is not left waiting.
				DebugLog.LogError("予兆演出で不正なタイプが指定されました。 effectType=" + effectType);

				if(callback != null)
				{
					callback();
				}
			}
			break;
		}
	}
}
