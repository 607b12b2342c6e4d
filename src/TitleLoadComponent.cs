using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TitleLoadComponent : MonoBehaviour 
{
	#pragma warning disable 0649
	[SerializeField] MhtbButton m_btnToMain = null;
	[SerializeField] MhtbButton m_btnWeb = null;
	[SerializeField] UIPanel m_panel = null;
	[SerializeField] UITable m_table = null;
	[SerializeField] UILabel m_srcLabel = null;
	[SerializeField] UILabel m_titleLabel = null;
	#pragma warning restore 0649

	TitleLoadScene m_scene = null;
	bool m_toMainFlag = false;

	public void Initialize( TitleLoadScene scene )
	{
		m_scene = scene;
		EventDelegate.Add (m_btnToMain.onClick, OnClickToMain);
		EventDelegate.Add (m_btnWeb.onClick, _ToWeb);

		//---何故かボタンが一度表示されてしまうので非表示に
		m_btnToMain.gameObject.SetActive (false);
		m_toMainFlag = false;

		//---Tips系
		List<string> tipsList = new List<string> ();

		ParameterManager paramManager = GameManager.GetInstance ().GetParamManager ();


		//---時刻でTipsを変えたいので
		//---byteをfloatにキャスト すると表記が長ったらしいので一つ変数作って
		//---そこに現在時刻入れてる。
		//---millisecond(ミリ秒)を入れてlerpをかけるとしよう。
		//---999.0fで割るのは3桁の数であり
		//     最低値が0
		//     最高値が999であるため
		//     仮に0.0になると最初のTipsになってしまうため 大体で割ることによって0.x
		//     ときには1.0になることで最後のTipsが表示されるようになる
		float denominator = (float)(DateTime.Now.Millisecond / 999.0);
		var tipsParamList = paramManager.GetTipsParamList ();
		var index = Mathf.RoundToInt(Mathf.Lerp (0.0f, tipsParamList.Count-1, denominator));

		if (index < tipsParamList.Count)
		{
			var title = tipsParamList [index];

			//Tipsリストには詰めず、直書き
			m_titleLabel.text = "【" +  title.title.Replace ("\n", string.Empty) + "】";

			tipsList.Add (title.text.Replace ("\n",string.Empty));
			tipsList.Add (title.text.Replace ("\n",string.Empty));


			foreach (var tips in tipsList) {
				var label = _CreateLabel (tips);
				label.transform.SetParent (m_table.transform);
				label.gameObject.ResetTransform ();
			}
			m_table.Reposition ();
		}
		NGUITools.Destroy (m_srcLabel.gameObject);
	}

	public void Update()
	{
		m_table.GetChildList ().ForEach (x => {
			x.transform.Translate (-0.25f * Time.deltaTime, 0, 0);
		});
		var list = m_table.GetChildList ().FindAll (x => {
			return !m_panel.IsVisible (x.GetComponent<UILabel> ()) &&
				x.localPosition.x < 0;
		}).ToList();
		if (list.Count > 0) {
			list.ForEach (x => {
				x.SetAsLastSibling ();
			});
			m_table.Reposition ();
		}
	}

	private void OnClickToMain()
	{
		if (!m_toMainFlag) {

			//---2回メインに戻ろうと処理されることがあるので、ここでボタン無効化
			m_btnToMain.gameObject.SetActive (false);
			
			m_toMainFlag = true;
			SoundManager.GetInstance ().GenerateSE (201);
			m_scene.ToMain ();
		} else {
			m_btnToMain.gameObject.SetActive (false);
		}
	}

	private UILabel _CreateLabel( string msg )
	{
		GameObject obj = ResourceUtility.InstantiatePrefab (m_srcLabel.gameObject);
		UILabel label = obj.GetComponent<UILabel> ();
		label.text = msg;
		return label;
	}


	private void _ToWeb()
	{
		GameInfoData gameInfoData = GameDataManager.GetInstance().GetInfoData();
		LoadSceneAttribute attribute = m_scene.attribute as LoadSceneAttribute;
		MediaPlayerCtrl movieCtrl = m_scene.GetMediaPlayerCtrl ();
		if (movieCtrl != null) {
			long duration = MediaPlayerCtrlUtility.GetDuration(movieCtrl);
			long jumpPosition = System.Math.Min(movieCtrl.GetSeekPosition(),(int)duration);
			TapjoyUtility.TrackEventMovieAdTransition (attribute.callSceneName, gameInfoData.GetAdId (), duration, jumpPosition);
		}

		SoundManager.GetInstance().GenerateSE(201, 0.0f, false);
		//---ここからWEBへの遷移
		m_scene.isClickURL = true;
        Application.OpenURL ("http://studio-home.example/");
	}

	public void DisplayUI()
	{
		m_btnToMain.gameObject.SetActive (true);
		m_btnWeb.gameObject.SetActive (true);
	}
}
