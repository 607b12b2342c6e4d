/*
 * Owns the sound controllers: effects and voices go in a list, while the single background-music
 * controller is kept apart in m_BGMsoundCtrl. Update, ChangeVolume and ChangeMute reach both the
 * list and the BGM. Only list entries are removed when they request deletion; the BGM is replaced
 * by the GenerateBGM methods or removed by DestroyBGM. The SE, voice and BGM builders only fill a
 * CREATE_SOUND_INIT_PARAM and pass it to a new SoundCtrl.
 */
using UnityEngine;
using System.Collections.Generic;



public class SoundManager
{
	//パネル本体
	private GameObject m_rootObject;

	/// <summary>
	/// 生成した全てのSoundが入ったリスト
	/// </summary>
	List<SoundCtrl> m_soundCtrlList = new List<SoundCtrl>();
	
	/// <summary>
	/// そもそもBGMの音源は何なのか。
	/// BGMはどの曲でも管理するから単体で保持してしまえ。
	/// </summary>
	private SoundCtrl m_BGMsoundCtrl;
	
	public SoundManager()
	{
		
	}
	
	public static SoundManager GetInstance()
	{
		return GameManager.GetInstance().GetSoundManager();
	}
	
	public void Initialize()
	{
		GetRootObject();
	}
	
	public void Update()
	{
		foreach(SoundCtrl sound in m_soundCtrlList)
		{
			sound.Update();
		}

		if (m_BGMsoundCtrl != null)
		{
			m_BGMsoundCtrl.Update();
		}
		
		// Deletion is checked after all updates; i steps back after each RemoveAt so the next
		// entry, now at slot i, is still checked. The BGM never goes through this sweep.
		for(int i=0;i<m_soundCtrlList.Count;i++)
		{
			if(m_soundCtrlList[i].IsRequestDelete())
			{
				m_soundCtrlList[i].Destroy();
				m_soundCtrlList[i] = null;
				m_soundCtrlList.RemoveAt(i);
				i--;
			}
		}
		
	}
	
	/// <summary>
	/// Created on the first call; Initialize calls this so the object exists early, and an object
	/// destroyed in Unity compares equal to null, so it would be created again.
	/// </summary>
	public GameObject GetRootObject()
	{
		if( m_rootObject == null )
		{
			m_rootObject = new GameObject("SoundManager");
		}
		return m_rootObject;
	}
	
	
	
	public SoundCtrl GenerateSound(SoundDefines.CREATE_SOUND_INIT_PARAM initParam)
	{
		SoundCtrl newPanel = new SoundCtrl();
		
		if(newPanel != null)
		{	    			
			newPanel.Initialize( initParam );
			m_soundCtrlList.Add( newPanel );
		}		
		return newPanel;
	}

	/// <summary>
	/// Raw-data mode: the current BGM is reused whenever the file name matches, playing or not, and
	/// any other BGM is destroyed before the new one is made.
	/// </summary>
	public SoundCtrl GenerateBGMFromRowData(string assetFileName,float startTime = 0.0f, float delay = 0f)
	{
		//作成パラメータ作成
		SoundDefines.CREATE_SOUND_INIT_PARAM createBgmParam = new SoundDefines.CREATE_SOUND_INIT_PARAM();
		createBgmParam.assetFileName = assetFileName;
		createBgmParam.soundType = SoundDefines.SoundType.SOUND_TYPE_BGM;
		createBgmParam.isLoop = true;
		createBgmParam.startTime = startTime;
		createBgmParam.delay = delay;
		createBgmParam.generateMode = SoundDefines.GENERATE_MODE.RAW_DATA;
		createBgmParam.voiceType = 0;

		if ( m_BGMsoundCtrl != null )
		{
			if( m_BGMsoundCtrl.GetInitParam().assetFileName == createBgmParam.assetFileName ){
				//すでに同じものがあったら再生中でもしてなくても同じものを流す
				return m_BGMsoundCtrl;
			}
			else{
				m_BGMsoundCtrl.Destroy();
				m_BGMsoundCtrl = null;
			}
		}

		//作成
		m_BGMsoundCtrl = new SoundCtrl();
		m_BGMsoundCtrl.Initialize( createBgmParam );	

		return m_BGMsoundCtrl;
	}
	
	public SoundCtrl GenerateBGM(string assetFileName,float startTime = 0.0f, float delay = 0f)
	{
		//作成パラメータ作成
		SoundDefines.CREATE_SOUND_INIT_PARAM createBgmParam = new SoundDefines.CREATE_SOUND_INIT_PARAM();
		// Every ".wav" in the name is removed before comparing, e.g. "title.wav" and "title"
		// select the same BGM.
		createBgmParam.assetFileName = assetFileName.Replace(".wav", string.Empty);
		createBgmParam.soundType = SoundDefines.SoundType.SOUND_TYPE_BGM;
		createBgmParam.isLoop = true;
		createBgmParam.startTime = startTime;
		createBgmParam.delay = delay;
		createBgmParam.generateMode = SoundDefines.GENERATE_MODE.ASSET_BUNDLE;
		createBgmParam.voiceType = 0;

		//===
		// プレイ中のBGMと生成される予定のBGMが同じものだったら
		// すでに生成されているBGMの情報をそのまま使用して
		// 無駄に生成処理をしない。
		//===
		if ( m_BGMsoundCtrl != null )
		{
			// Unlike the raw-data version, a match is reused only while its AudioSource exists and
			// is playing; a stopped match is destroyed and created again.
			if( m_BGMsoundCtrl.GetInitParam().assetFileName == createBgmParam.assetFileName 	//プレイしているものと生成されているものが同じもので
				&& m_BGMsoundCtrl.GetAudiSource() != null										//音声ソースが存在しているかつ
				&& m_BGMsoundCtrl.GetAudiSource().isPlaying ){									//存在している音声ソースが動いているなら
				return m_BGMsoundCtrl;
			}
			else{
				m_BGMsoundCtrl.Destroy();
				m_BGMsoundCtrl = null;
			}
		}
	
		//作成
		m_BGMsoundCtrl = new SoundCtrl();
		m_BGMsoundCtrl.Initialize( createBgmParam );	

		return m_BGMsoundCtrl;	
	}
	
	
	
	
	
	public void FadeInBGM(float fadeTime)
	{
		if ( m_BGMsoundCtrl == null ) return;
		m_BGMsoundCtrl.FadeIn(fadeTime);
	}
	

	public void FadeOutBGM(float fadeTime)
	{
		if ( m_BGMsoundCtrl == null ) return;
		m_BGMsoundCtrl.FadeOut(fadeTime);
	}
	
	
	
	
	
	/// <summary>
	/// SE chosen by numeric id; this is the only SE builder whose caller can set looping.
	/// </summary>
	public SoundCtrl GenerateSE(int seId, float delay = 0f, bool isLoop = false)
	{
		SoundDefines.CREATE_SOUND_INIT_PARAM createSoundParam = new SoundDefines.CREATE_SOUND_INIT_PARAM();
		createSoundParam.id = seId;
		createSoundParam.isLoop = isLoop;
		createSoundParam.soundType = SoundDefines.SoundType.SOUND_TYPE_SE;
		createSoundParam.startTime = 0.0f;
		createSoundParam.delay = delay;
		createSoundParam.generateMode = SoundDefines.GENERATE_MODE.ASSET_BUNDLE;
		createSoundParam.voiceType = 0;

		return GenerateSound(createSoundParam);
	}
	
	/// <summary>
	/// SE chosen by file name, never looping.
	/// </summary>
	public SoundCtrl GenerateSE(string assetFileName, float delay = 0f)
	{
		SoundDefines.CREATE_SOUND_INIT_PARAM createSoundParam = new SoundDefines.CREATE_SOUND_INIT_PARAM();
		createSoundParam.assetFileName = assetFileName;
		createSoundParam.isLoop = false;
		createSoundParam.soundType = SoundDefines.SoundType.SOUND_TYPE_SE;
		createSoundParam.startTime = 0.0f;
		createSoundParam.delay = delay;
		createSoundParam.generateMode = SoundDefines.GENERATE_MODE.ASSET_BUNDLE;
		createSoundParam.voiceType = 0;
		
		return GenerateSound(createSoundParam);	
	}

	/// <summary>
	/// Like the id overload, but in raw-data mode and never looping.
	/// </summary>
	public SoundCtrl GenerateSEFromRowData(int seId, float delay = 0.0f)
	{
		SoundDefines.CREATE_SOUND_INIT_PARAM createSoundParam = new SoundDefines.CREATE_SOUND_INIT_PARAM();
		createSoundParam.id = seId;
		createSoundParam.isLoop = false;
		createSoundParam.soundType = SoundDefines.SoundType.SOUND_TYPE_SE;
		createSoundParam.startTime = 0.0f;
		createSoundParam.delay = delay;
		createSoundParam.generateMode = SoundDefines.GENERATE_MODE.RAW_DATA;
		createSoundParam.voiceType = 0;

		return GenerateSound(createSoundParam);
	}

	/// <summary>
	/// ボイスの生成
	/// </summary>
	/// <param name="groupId">CharaId</param>
	/// <param name="voiceType"> 0 -t_character idのボイス  !0 - t_summon_character idのボイス </param>
	/// <param name="delay">再生を始めるまでの時間</param>
	public SoundCtrl GenerateVoice(int groupId, int voiceType, float delay = 0)
	{

		//作成パラメータ作成
		SoundDefines.CREATE_SOUND_INIT_PARAM createVoiceParam = new SoundDefines.CREATE_SOUND_INIT_PARAM();
		createVoiceParam.id = groupId;
		createVoiceParam.isLoop = false;
		createVoiceParam.soundType = SoundDefines.SoundType.SOUND_TYPE_VOICE;
		createVoiceParam.startTime = 0.0f;
		createVoiceParam.delay = delay;
		createVoiceParam.generateMode = SoundDefines.GENERATE_MODE.ASSET_BUNDLE;
		// voiceType is passed through as given; every other builder here sets it to 0.
		createVoiceParam.voiceType = voiceType;

		return GenerateSound(createVoiceParam);
		
		
	}
	
	/*
	SE、ボイス、BGMの再生、停止、停止チェック、パオーズチェック等々はSoundCtrlへ
	*/

	/// <summary>
	/// 真の全削除
	/// </summary>
	public void DestroyAll()
	{

		// List entries are destroyed first, then the BGM; null entries are skipped.
		for (int i = 0; i < m_soundCtrlList.Count; i++) {
			SoundCtrl soundCtrl = m_soundCtrlList [i];
			if (soundCtrl != null) {
				soundCtrl.Destroy ();
				m_soundCtrlList [i] = null;
				m_soundCtrlList.RemoveAt (i);
				i--;
			}
		}
        
		DestroyBGM();
	}
	
	/// <summary>
	/// なんかBGMだけを削除したいときがあるかもね。
	/// </summary>
	public void DestroyBGM()
	{
		if (m_BGMsoundCtrl != null) {
			m_BGMsoundCtrl.Destroy ();
			m_BGMsoundCtrl = null;
		}
	}

	public SoundCtrl GetBgmCtrl(){
		return m_BGMsoundCtrl;
	}

	//================================================
	//SoundManagerに統括してある音へ
	//================================================
	public void ChangeVolume()
	{
		// Reaches the list entries and the separately held BGM alike.
		foreach(SoundCtrl sound in m_soundCtrlList)
		{
			sound.ChangeVolume();
		}

		if (m_BGMsoundCtrl != null)
		{
			m_BGMsoundCtrl.ChangeVolume();
		}
	}

	public void ChangeMute()
	{
		foreach(SoundCtrl sound in m_soundCtrlList)
		{
			sound.ChangeMute();
		}
		
		if (m_BGMsoundCtrl != null)
		{
			m_BGMsoundCtrl.ChangeMute();
		}
	}

}
