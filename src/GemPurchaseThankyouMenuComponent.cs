/*
 * Opens a purchase thank-you sub-window in the main menu, shows the thanks message and brings in
 * the hero models listed for the parameter's id. Initialize registers the OK handler and starts
 * _LoadModel on the shared coroutine manager. _LoadModel creates the models hidden and waits until
 * their load callbacks have raised m_heroCount to the model count. It then lays the models out in
 * the grid and, one second later, reveals them with a voice and an emotion animation.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ストーン購入のお礼などのコンポーネント
/// </summary>
public class GemPurchaseThankyouMenuComponent : SubMenuWindow {

	[SerializeField]
	UILabel m_title;
    [SerializeField]
    UILabel m_message;
	[SerializeField]
	MhtbButton m_okBtn;
    [SerializeField]
    GameObject m_model;

    /// <summary>
    /// Raised by ResetModelPosition, the load callback each HeroModel receives; _LoadModel compares
    /// it with m_heroModelList.Count to know when every model is ready.
    /// </summary>
    int m_heroCount;
    MagicStoneThanksParam m_magicStoneThanksParam;
    List<MagicStoneThanksMemberParam> m_magicStoneThanksMemberParamList;
    
    List<HeroModel> m_heroModelList = new List<HeroModel>();

    /// <summary>
    /// お礼のウィンドウを表示
    /// </summary>
    public static GemPurchaseThankyouMenuComponent ShowSubMenuWindow() {
		SceneManager sceneManager = GameManager.GetInstance().GetSceneManager();
		MainMenuScene mainMenuScene = sceneManager.GetScene() as MainMenuScene;
		GemPurchaseThankyouMenuComponent mebuComponent = null;
		if (mainMenuScene != null) {
			// When the current scene is not the main menu, no window is opened and the method
			// returns null.
			GameObject gameObj = mainMenuScene.ShowSubWindow("Scene/GemPurchase/GemPurchaseThankyouWindow");
			mebuComponent = gameObj.SafeGetComponent<GemPurchaseThankyouMenuComponent>();
		}
		return mebuComponent;
	}


    /// <summary>
    /// 起動
    /// </summary>
    public override void	Start() {
        base.Start();
	}

    /// <summary>
    /// Must be called after ShowSubMenuWindow, which returns null outside MainMenuScene. The
    /// coroutine runs on the shared CoroutineManager rather than on this window, so it ends itself
    /// when the window has been closed.
    /// </summary>
    public void Initialize(MagicStoneThanksParam param) {
        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

        m_magicStoneThanksParam = param;
        m_magicStoneThanksMemberParamList = paramManager.GetMagicStoneThanksMemberParamListById(m_magicStoneThanksParam.id);

        // イベントボタンが実行に採用する関数を登録
        EventDelegate.Add(m_okBtn.onClick,  _OnOKBtn);

        UILabelExtensions.SetText(m_message, m_magicStoneThanksParam.message);

        CoroutineManager coroutineManager = GameManager.GetInstance().GetCoroutineManager();
        coroutineManager.StartCoroutine(_LoadModel());
    }

    private IEnumerator _LoadModel() {
        // With an empty member list no models are made: the wait below ends at once (0 == 0), and
        // the reveal passes do nothing.
        foreach (MagicStoneThanksMemberParam element in m_magicStoneThanksMemberParamList) {
            GameObject go = new GameObject();
            go.transform.SetParent(m_model.transform, false);
            HeroModel model = go.AddComponent<HeroModel>();
            HeroModelInfo info = new HeroModelInfo(element.hero_id);
            info.animName = "Emotion";
            model.Initialize(info, false, ResetModelPosition, "Character");
            // Kept transparent until the grid has positioned them.
            model.SetAlpha(0.0f);
            m_heroModelList.Add(model);
            go.transform.localScale = Vector3.one;       
        }

        m_model.transform.localRotation = Quaternion.identity;
        // モデルのレイヤーをCharacterにする
        m_model.gameObject.layer = LayerMask.NameToLayer("Character");

        // Example: three members give a count of 3, so this waits frame by frame for three
        // callbacks. The checks use Unity's destroyed-object comparison to end the coroutine if
        // the window or grid was destroyed meanwhile.
        while (m_heroCount != m_heroModelList.Count) {
            yield return null;
            if (this == null || m_model == null) yield break;
        }

        m_model.GetComponent<UIGrid>().Reposition();
        m_model.GetComponent<UIGrid>().RefleshPosition();

        // Checked again because the window may have closed during this second.
        yield return new WaitForSeconds(1.0f);
        if (this == null || m_model == null) yield break;

        ParameterManager paramManager = GameManager.GetInstance().GetParamManager();
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();

        // Reveal, voice and animation run as three separate passes, so every model is visible
        // before any voice starts.
        m_heroModelList.ForEach((x) => {
            x.SetAlpha(1.0f);
        });

        // ボイス
        m_heroModelList.ForEach((x) => {
            soundManager.GenerateVoice(paramManager.GetHeroParam(x.GetHeroModelInfo().heroId).voice_group_id, 37);
        });

        // アニメ
        m_heroModelList.ForEach((x) => {
            x.PlayAnime("Emotion");
        });
    }

    public override void Update() {
        base.Update();
    }

    /// <summary>
    /// 閉じるボタンが押された時に呼ばれます。
    /// </summary>
    private void _OnOKBtn() {
        CloseSelf();
    }

    private void ResetModelPosition() {
        m_heroCount++;
    }
}
