/*
 * Shows a draggable IMGUI debug window for one character, set through SetCharacter, with controls
 * that inspect and change it. GetInstance creates a single shared component on demand through
 * Generate. OnGUI draws only while isActive is true and hands the window body to DebugWindow,
 * which re-reads the character's status and calculator on every GUI event. From there it offers
 * kill and remove buttons, HP and SP sliders, derived attack and defence totals, animation
 * triggers and condition requests. Start clears isActive and then destroys its own GameObject.
 */
using UnityEngine;
using System.Collections.Generic;	// List<T>を使用するため

/** 敵制御デバッグメニュー */
public class ChrInfoDebugMenu : BaseMonoBehaviour
{
	/// <summary>
	/// Shared instance, assigned only by Generate; GetInstance also regenerates it once Unity
	/// reports the object as destroyed, since a destroyed UnityEngine.Object compares equal to
	/// null.
	/// </summary>
	private static ChrInfoDebugMenu _instance;

	/// <summary>
	/// Gates OnGUI; every action button in DebugWindow sets it back to false to hide the window.
	/// </summary>
	public bool isActive;
	/// <summary>
	/// While null, DebugWindow draws only an empty scroll view.
	/// </summary>
	private CharacterCtrl m_targetCharacter;  // 対象キャラ
	/// <summary>
	/// Kept between GUI events so the scroll offset survives each redraw.
	/// </summary>
	private Vector2 m_scrollpos;

	//Window全体に関する変数
	private Rect m_windowRect = new Rect(Screen.width / 1.7f, 200, 120, 50);
	private Vector2 maxSize = new Vector2(400, 400);       //サイズが調整されるまでに何級数か後ののルートがあるので何回か計算させる

	//編集中のパラメータ
	public string m_conditionsId = "0";

	#region 生成

	public static void Generate()
	{
		// Creates a fresh GameObject named after the class and overwrites _instance without
		// checking for an existing one.
		GameObject obj = new GameObject();
		_instance = obj.AddComponent<ChrInfoDebugMenu>();
		obj.name = _instance.GetType().Name;
	}

	/**
	 * インスタンス取得
	 */
	public static ChrInfoDebugMenu GetInstance(){
		if(_instance == null){
			Generate();
		}
		return _instance;
	}
	
	/**
	 * スタート
	 */
	public override void Start(){
		base.Start();
		
		this.isActive = false;
		
		// 自分自身のゲームオブジェクトを削除
		Destroy(this.gameObject);
	}

	#endregion

	/**
	 * 描画(GUI)
	 */
	public override void OnGUI()
	{
		// Returning before base.OnGUI means the base class GUI step is skipped as well while
		// hidden.
		if (!isActive)
		{
			return;
		}
		base.OnGUI();

		//ウインドウの表示
		m_windowRect.size = maxSize;
		// The returned Rect carries drag movement back into m_windowRect, but its size was reset
		// to maxSize just before, so the window stays 400x400; id 9 must not clash with other
		// GUI.Window calls.
		m_windowRect = GUI.Window(9, m_windowRect, DebugWindow, "デバッグメニュ");

	}

	/**
	 * 対象キャラをセットする
	 */
	public void SetCharacter(CharacterCtrl chr)
	{
		// Stores the reference only; passing null leaves the window with no controls.
		m_targetCharacter = chr;
	}

	/**
	 * デバックウィンドウの表示
	 */
	public void DebugWindow(int windowId)
	{
		//ウィンドウの中身
		GUILayout.Space(0.5f);
		// The fixed 380x350 scroll area fits inside the 400x400 window.
		m_scrollpos = GUILayout.BeginScrollView(m_scrollpos, GUILayout.Width(380), GUILayout.Height(350)); //スクロール開始
		if (m_targetCharacter != null)
		{
			if (GUILayout.Button("閉じる"))
			{
				this.isActive = false;
			}
			if (GUILayout.Button("殺す"))
			{
				this.isActive = false;
				// HP is zeroed before the death action runs, and the window is already hidden.
				m_targetCharacter.GetStatus().SetHpValue(0);
				m_targetCharacter.GetActionCtrl().GetDeadActionCtrl().Dead(0, false);
			}
			if (GUILayout.Button("抹消する（キャラデータを消す）"))
			{
				this.isActive = false;
				// m_targetCharacter is not cleared, so the rest of this DebugWindow call still
				// reads the character after the removal request.
				m_targetCharacter.RequestDestroy();

			}

			ChrGameCalculator calculator = m_targetCharacter.GetGameCalculator();
			ChrStatus status = m_targetCharacter.GetStatus();
			// Index 0 is shown as X and index 1 as Y.
			int[] mapPosition = m_targetCharacter.GetMapPosition();
			//キャラ名
			GUILayout.Label(m_targetCharacter.GetName());
			//座標
			GUILayout.Label("[X:" + mapPosition[0] + "][Y:" + mapPosition[1] + "]");
			//HP
			GUILayout.BeginHorizontal();
			GUILayout.Label("HP:" + status.GetHpValue() + "/" + status.GetMaxHpValue());
			// The slider's lower bound is 1, so dragging can never reach 0; a character at 0 HP is
			// shown but not written back.
			float nowHp = GUILayout.HorizontalSlider(status.GetHpValue(), 1, status.GetMaxHpValue());
			// While HP is above 0 this writes HP on every GUI event, even without a drag, and the float is truncated
			// (57.9 becomes 57).
			if (status.GetHpValue() > 0)
			{
				status.SetHpValue((int)nowHp);
			}
			GUILayout.EndHorizontal();
			//SP
			GUILayout.BeginHorizontal();
			GUILayout.Label("SP:" + status.GetSpValue() + "/" + 100);
			float sp = GUILayout.HorizontalSlider(status.GetSpValue(), 1 , 100);
			// Unlike HP, SP is written back on every call with no guard, against a fixed maximum
			// of 100.
			status.SetSpValue((int)sp);
			GUILayout.EndHorizontal();
			//物理攻撃
			GUILayout.Label ("物理攻撃");
			int basePhisicalPower = m_targetCharacter.GetPhisicalPower();
			int phisicalRateAtk = calculator.GetCalcAttackRate(DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS);
			GUILayout.BeginHorizontal ();
			GUILayout.Label("　基礎:" + basePhisicalPower, GUILayout.Width(120));
			GUILayout.Label("　倍率:" + phisicalRateAtk, GUILayout.Width(120));
			// The rate is treated as a percentage: rate 150 with base 40 gives 150 * 0.01 * 40 =
			// 60.
			GUILayout.Label("　合計:" + Mathf.RoundToInt(phisicalRateAtk * 0.01f * basePhisicalPower), GUILayout.Width(120));
			GUILayout.EndHorizontal ();
			//魔法攻撃
			GUILayout.Label ("魔法攻撃");
			int baseMagicPower = m_targetCharacter.GetMagicPower();
			int magicRateAtk = calculator.GetCalcAttackRate(DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC);
			GUILayout.BeginHorizontal ();
			GUILayout.Label("　基礎:" + baseMagicPower, GUILayout.Width(120));
			GUILayout.Label("　倍率:" + magicRateAtk, GUILayout.Width(120));
			GUILayout.Label("　合計:" + Mathf.RoundToInt(magicRateAtk * 0.01f * baseMagicPower), GUILayout.Width(120));
			GUILayout.EndHorizontal ();
			//回復攻撃
			GUILayout.Label ("回復攻撃");
			// Recovery uses the magic power as its base, so its base column always equals the
			// magic attack base.
			int baseRecoveryMagicPower = m_targetCharacter.GetMagicPower();
			int recoveryRateAtk = calculator.GetCalcAttackRate(DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_RECOVERY);
			GUILayout.BeginHorizontal ();
			GUILayout.Label("　基礎:" + baseRecoveryMagicPower, GUILayout.Width(120));
			GUILayout.Label("　倍率:" + recoveryRateAtk, GUILayout.Width(120));
			GUILayout.Label("　合計:" + Mathf.RoundToInt(recoveryRateAtk * 0.01f * baseRecoveryMagicPower), GUILayout.Width(120));
			GUILayout.EndHorizontal ();
			//防御力
			GUILayout.Label ("物理防御");
			int basePhisicalDefense = m_targetCharacter.GetPhisicalDefense();
			int PhisicalRateDef = calculator.GetCalcDefRate(DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_PHYSICS);
			GUILayout.BeginHorizontal ();
			GUILayout.Label("　基礎:" + basePhisicalDefense, GUILayout.Width(120));
			GUILayout.Label("　倍率:" + PhisicalRateDef, GUILayout.Width(120));
			GUILayout.Label("　合計:" + Mathf.RoundToInt(PhisicalRateDef * 0.01f * basePhisicalDefense), GUILayout.Width(120));
			GUILayout.EndHorizontal ();
			//防御力
			GUILayout.Label ("魔法防御");
			int baseMagicDefense = m_targetCharacter.GetMagicDefense();
			int magicRateDef = calculator.GetCalcDefRate(DamageDefines.DAMAGE_ELEMENT_TYPE.DAMAGE_ELEMENT_TYPE_MAGIC);
			GUILayout.BeginHorizontal ();
			GUILayout.Label("　基礎:" + baseMagicDefense, GUILayout.Width(120));
			GUILayout.Label("　倍率:" + magicRateDef, GUILayout.Width(120));
			GUILayout.Label("　合計:" + Mathf.RoundToInt(magicRateDef* 0.01f * baseMagicDefense), GUILayout.Width(120));
			GUILayout.EndHorizontal ();
			//オブジェクトの情報
			ChrAnimatorCtrl chrAnimatorCtrl = m_targetCharacter.GetModelCtrl().GetChrAnimator();
			GUILayout.BeginHorizontal ();
			if (GUILayout.Button("アイドル"))
			{
				chrAnimatorCtrl.PlayAnime("Idle");
			}
			if (GUILayout.Button("ウォーク"))
			{
				chrAnimatorCtrl.PlayAnime("Walk");
			}
			if (GUILayout.Button("ダメージ"))
			{
				chrAnimatorCtrl.PlayAnime("Damage");
			}
			if (GUILayout.Button("デッド"))
			{
				chrAnimatorCtrl.PlayAnime("Dead");
			}
			GUILayout.EndHorizontal ();
			GUILayout.BeginHorizontal ();
			if (GUILayout.Button("スキル1"))
			{
				chrAnimatorCtrl.PlayAnime("SkillAction_0");
			}
			if (GUILayout.Button("スキル2"))
			{
				chrAnimatorCtrl.PlayAnime("SkillAction_1");
			}
			if (GUILayout.Button("スキル3"))
			{
				chrAnimatorCtrl.PlayAnime("SkillAction_2");

			}
			if (GUILayout.Button("スキル4"))
			{
				chrAnimatorCtrl.PlayAnime("SkillAction_3");
				
			}
			if (GUILayout.Button("通常攻撃"))
			{
				// The normal attack plays the fifth skill slot's animation.
				chrAnimatorCtrl.PlayAnime("SkillAction_4");

			}
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			if (GUILayout.Button("毒"))
			{
				CharacterActionCtrl actionCtrl = m_targetCharacter.GetActionCtrl ();
				ChrConditionCtrl conditionCtrl = actionCtrl.GetConditionCtrl();
				// Poison, charm and stun each pass the condition type plus true to
				// RequestCondition.
				conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_POISON, true);
			}
			if (GUILayout.Button("魅了"))
			{
				CharacterActionCtrl actionCtrl = m_targetCharacter.GetActionCtrl ();
				ChrConditionCtrl conditionCtrl = actionCtrl.GetConditionCtrl();
				conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_CHARM, true);
			}
			if (GUILayout.Button("スタン"))
			{
				CharacterActionCtrl actionCtrl = m_targetCharacter.GetActionCtrl ();
				ChrConditionCtrl conditionCtrl = actionCtrl.GetConditionCtrl();
				conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_STUN, true);
			}
			if (GUILayout.Button("ノックバック"))
			{
				// Knockback uses the character's own handle and current rotation as the source,
				// with a value of 1.
				m_targetCharacter.GetActionCtrl().GetKnockBackCtrl().RequestknockBack(m_targetCharacter.GetChrHandle(), 1, m_targetCharacter.GetQuaternion(), true);
			}
			if (GUILayout.Button("プレイヤー1のバディ1を強制ターゲット"))
			{
				CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
				HeroCtrl buddyCtrl = charaManager.GetHero(CharacterDefine.PLAYER_TYPE.PLAYER_TYPE_PLAYER_1, CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1);
				// The buddy lookup can yield null, and in that case nothing is requested.
				if (buddyCtrl != null)
				{
					CharacterActionCtrl actionCtrl = m_targetCharacter.GetActionCtrl ();
					ChrConditionCtrl conditionCtrl = actionCtrl.GetConditionCtrl();
					conditionCtrl.RequestCondition(ConditionDefine.CONDITION_TYPE.CONDITION_TYPE_FORCE_TARGET, 100, buddyCtrl.GetChrHandle(), true);
				}
			}
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.Label("ID:");
			// TryParse always overwrites the -1, and sets id to 0 when parsing fails.
			int id = -1;
			if (int.TryParse(GUILayout.TextField(m_conditionsId), out id))
			{
				// On success the text becomes the parsed number, for example "007" becomes "7"; on
				// failure the edit is not stored, so non-numeric input is discarded on the next
				// redraw.
				m_conditionsId = id.ToString();
			}
			if (GUILayout.Button("状態異常"))
			{
				CharacterActionCtrl actionCtrl = m_targetCharacter.GetActionCtrl ();
				ChrConditionCtrl conditionCtrl = actionCtrl.GetConditionCtrl ();
				// With invalid text this requests condition 0, because of the TryParse result
				// above.
				conditionCtrl.RequestCondition(id);
			}
			GUILayout.EndHorizontal();
			if (GUILayout.Button("プレイヤーキャラに魅了状態にする"))
			{
				GameBattleData battleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
				CharacterManager charaManager = GameManager.GetInstance().GetCharacterManager();
				// Picks the controlled player character from the player type stored in the battle
				// data.
				CharacterCtrl playerCtrl = charaManager.GetPlayerCtrl(battleData.GetPlayerType());

				CharacterActionCtrl actionCtrl = m_targetCharacter.GetActionCtrl ();
				ChrConditionCtrl conditionCtrl = actionCtrl.GetConditionCtrl ();
				// Passes the condition as the raw number 17, with 100 and the player's handle, in
				// the same argument shape as the force-target request.
				conditionCtrl.RequestCondition(17, 100, playerCtrl.GetChrHandle(), true);
			}
		}

		// Must pair with BeginScrollView on every call, including when no character is set.
		GUILayout.EndScrollView(); //スクロール終了
		// Called last so the whole window area acts as a drag handle.
		GUI.DragWindow();
	}

	public void Destroy()
	{
		// Destroys the shared instance's GameObject, not necessarily the object this method is
		// called on.
		NGUITools.Destroy(_instance.gameObject);
	}
}
