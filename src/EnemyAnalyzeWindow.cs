/*
 * Shows a popup that analyzes one enemy. Show instantiates the window prefab and runs _Initialize,
 * which fills the name and description labels and passes five stats, scaled against 100, to the
 * radar chart. It then spawns a separate camera prefab and builds the enemy model at x = 1000,
 * where that camera is aimed, and starts a coroutine that scales the window in. m_view must be
 * found before _CraeteEnemy runs, because that method moves it to fit the model. A touch that
 * begins anywhere destroys the window, and OnDestroy then stops the coroutine, calls onClose and
 * removes the character and the camera.
 */
using BattleDefine;
using CharacterDefine;
using DamageDefines;
using System;
using System.Collections;
using UnityEngine;

public class EnemyAnalyzeWindow : MonoBehaviour
{
	#region variable
	/// <summary>
	/// Denominator for _GetValue, so a stat of 100 fills a radar axis completely.
	/// </summary>
	private const int MAX_VALUE = 100;

	[SerializeField]
	private RadarChartHelper m_raderChart;

	[SerializeField]
	private UILabel m_enemyName;

	[SerializeField]
	private UILabel m_enemyDesc;

	[SerializeField]
	private Transform m_root;

	/// <summary>
	/// Camera prefab instance; it is destroyed in OnDestroy, and its child "Camera" is kept in
	/// m_view.
	/// </summary>
	private GameObject m_cameraObject;

	/// <summary>
	/// Positioned by _CraeteEnemy to frame the model, and hidden while the intro scale effect runs.
	/// </summary>
	private Transform m_view;

	private CharacterCtrl m_charCtrl;

	/// <summary>
	/// Kept so the intro coroutine can be stopped on re-initialization or destroy.
	/// </summary>
	private IEnumerator m_coroutine;

	/// <summary>
	/// Invoked from OnDestroy, so it fires however the window is removed.
	/// </summary>
	public Action onClose;

	#endregion

	#region inner method

	/// <summary>
	/// 表示
	/// </summary>
	public static EnemyAnalyzeWindow Show(int enemyId)
	{
		GameObject prefabObj = ResourceUtility.InstantiatePrefab("Scene/Battle/EnemyAnalyzeWindow", true);
		var component = prefabObj.GetComponent<EnemyAnalyzeWindow>();
		component._Initialize(enemyId);

		return component;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void _Initialize(int enemyId)
	{
		SoundManager soundMgr = SoundManager.GetInstance();

		//ボタン押下サウンド.
		soundMgr.GenerateSE(222, 0f, false);

		//敵パラメータ.
		ParameterManager paramMgr = GameManager.GetInstance().GetParamManager();
		EnemyParam enemy = paramMgr.GetEnemyParam(enemyId);

		m_enemyName.text = enemy.name;
		m_enemyDesc.text = paramMgr.GetMessage(enemy.introduction_text);

		//レーダーチャート.
		m_raderChart.SetVolume(0, _GetValue(enemy.introduction_power, MAX_VALUE));
		m_raderChart.SetVolume(1, _GetValue(enemy.introduction_defense, MAX_VALUE));
		m_raderChart.SetVolume(2, _GetValue(enemy.introduction_stamina, MAX_VALUE));
		m_raderChart.SetVolume(3, _GetValue(enemy.introduction_technique, MAX_VALUE));
		m_raderChart.SetVolume(4, _GetValue(enemy.introduction_magic, MAX_VALUE));

		m_raderChart.CreateRadarChart();

		//3Dビュー用.
		m_cameraObject = ResourceUtility.InstantiatePrefab("Scene/Battle/EnemyViewCamera", true);
		m_view = (m_cameraObject != null) ? m_cameraObject.transform.FindChild("Camera") : null;

		//敵生成.
		_CraeteEnemy(enemy);

		// Starts at zero scale so _UpdateEffect can grow it from nothing.
		m_root.localScale = Vector3.zero;

		//演出.
		if (m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		m_coroutine = _UpdateEffect();
		StartCoroutine(m_coroutine);
	}

	/// <summary>
	/// 演出
	/// </summary>
	private IEnumerator _UpdateEffect()
	{
		m_view.gameObject.SetActive(false);

		// SmoothTimer is advanced by hand one step per frame, lerping the scale from zero to one
		// over 0.5 seconds.
		IEnumerator co = EffectUtilitys.EffectUtility.SmoothTimer((float t) => {
			m_root.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, t);
		}, 0.5f);

		while (co.MoveNext()) yield return null;

		// Snaps to exactly one in case the last timer step ended below t = 1, then shows the 3D
		// view.
		m_root.localScale = Vector3.one;
		m_view.gameObject.SetActive(true);
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// A new touch anywhere closes the window; the cleanup happens in OnDestroy.
		if (FsInput.GetTouch(0) == FsInput.TouchState.BEGIN && gameObject != null)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// 削除
	/// </summary>
	void OnDestroy()
	{
		if (m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}

		if (onClose != null)
		{
			onClose();
		}

		if(m_charCtrl != null)
		{
			m_charCtrl.Destroy();
		}

		if(m_cameraObject != null)
		{
			Destroy(m_cameraObject);
		}
	}

	/// <summary>
	/// レーダー用の比較
	/// </summary>
	private float _GetValue(int val, int max)
	{
		// Example: a stat of 50 gives 0.5, and 150 is clamped to 1. Zero or a negative stat
		// becomes 0.05, so that axis keeps a small visible point.
		float value = (float)val / (float)max;

		if(value > 1.0f)
		{
			value = 1.0f;
		}
		else if(value <= 0)
		{
			value = 0.05f;
		}

		return value;
	}

	/// <summary>
	/// 敵生成
	/// </summary>
	private void _CraeteEnemy(EnemyParam enemyParam)
	{
		CharacterDefine.CHR_INIT_PARAM chrInitParam;
		chrInitParam = new CharacterDefine.CHR_INIT_PARAM();

		chrInitParam.chrId = enemyParam.id;

		bool isBoss = false;
		if (enemyParam != null)
		{
			//Aniamtionを変更する
			chrInitParam.animId = enemyParam.anime_id;
			chrInitParam.name = enemyParam.name;

			// An enemy_type of 2 picks the boss controller pair; every other type uses EnemyCtrl
			// with HeroActionCtrl.
			isBoss = (enemyParam.enemy_type == 2);  //ボスだったら2
			chrInitParam.scale = enemyParam.scale;
		}

		chrInitParam.playerType = CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_ENEMY;
		chrInitParam.heroType = CharacterDefine.HERO_TYPE.HERO_TYPE_ENEMY;
		chrInitParam.groupType = GROUP_TYPE.GROUP_TYPE_ENEMY;
		// The model spawns at x = 1000, apart from the rest of the scene, and the camera x is set
		// to match below.
		chrInitParam.position = new Vector3(1000, 0, 0);
		chrInitParam.rotation = Quaternion.Euler(0, 35, 0);

		//制御
		HeroOperator operatorData = new HeroOperator();
		chrInitParam.chrOperator = operatorData;

		if (isBoss)
		{
			//アクション部
			BossActionCtrl action = new BossActionCtrl();
			chrInitParam.chrAction = action;

			m_charCtrl = new BossCtrl();
			m_charCtrl.Initialize(chrInitParam);

			//調整
			Vector3 pos = m_view.localPosition;
			// For bosses the camera is shifted 0.5 along x from the model's x.
			pos.x = 1000 + 0.5f;
			m_view.localPosition = pos;
		}
		else
		{
			//アクション部
			HeroActionCtrl action = new HeroActionCtrl();
			chrInitParam.chrAction = action;

			m_charCtrl = new EnemyCtrl();
			m_charCtrl.Initialize(chrInitParam);

			//調整
			Vector3 pos = m_view.localPosition;
			pos.x = 1000 + 0.0f;
			m_view.localPosition = pos;
		}

		// Turns the animator on and hides the HP display and the shadow, because the model is only
		// shown, not fought.
		m_charCtrl.GetModelCtrl().GetChrAnimator().GetAnimator().enabled = true;
		m_charCtrl.GetActionCtrl().GetHpConditionCtrl().SetActive(false);
		m_charCtrl.GetActionCtrl().GetShadowCtrl().SetAlpha(0.0f);

		GameObject body = m_charCtrl.GetModelCtrl().GetBody();
		if (body != null)
		{
			// The bounds start as a zero-size box at the origin, so the encapsulated result always
			// includes the origin.
			Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
			
			var smr = body.GetComponentsInChildren<SkinnedMeshRenderer>(true);
			foreach(var meshRenderer in smr)
			{
				bounds.Encapsulate(meshRenderer.bounds);
			}

			Vector3 pos = m_view.localPosition;
			// The camera sits at half the model height, at a distance of 2 plus the model depth.
			// Example: a size of (1, 2, 1) puts the camera at y 1 and z 3.
			pos.y = bounds.size.y / 2;
			pos.z = 2 + bounds.size.z;
			m_view.localPosition = pos; 
		}
	}
	#endregion
}
