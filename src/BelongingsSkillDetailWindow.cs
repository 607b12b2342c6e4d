/*
 * Shows the details of one skill slot: its name, description and icon, plus two 11 by 11 label
 * grids marking range and damage cells. Show opens the window as a submenu. Generate instantiates
 * the prefab directly, scaled down on the FrontWindow layer. Both store the instance in the static
 * _instance that GetInstance returns. Initialize caches the grid labels in sibling order, adapts
 * the window to its parent type and fills the skill display. _GenerateRange then colours cells
 * from DamageUtility's list and places the target marker. Destroy tears down the child objects and
 * the window itself, and is bound to the close button for AlchemySkillSlotComponent parents.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

// スキル詳細画面
public class BelongingsSkillDetailWindow : SubMenuWindow
{
	#region member
	// 自身
	private static BelongingsSkillDetailWindow _instance = null;
	// スキルパネル
	[SerializeField] private GameObject m_skillPanel  = null;
	// 範囲用のグリッド
	[SerializeField] private UIGrid		m_gridRange	  = null;
	// ダメージ用のグリッド
	[SerializeField] private UIGrid		m_gridDamage  = null;
	// ターゲットポイントラベル
	[SerializeField] private UILabel	m_targetPoint = null;
	// 閉じるボタン
	[SerializeField] private MhtbButton m_close = null;

	/// <summary>
	/// Hidden in Initialize and shown again only when the parent is an AlchemySkillSlotComponent.
	/// </summary>
	[SerializeField] private GameObject m_nonWindow = null;


	// 親
	private BaseMonoBehaviour m_parent = null;
	// 親玩具
	private BelongingsElementData m_element = null;
	// スキル位置
	private int m_skillIndex = 0;

	/// <summary>
	/// Labels are in sibling order so that index (10 - y) * 11 + x finds the cell for coordinate
	/// (x, y). Since x and y are limited to 0..10, indices up to 120 are used.
	/// </summary>
	private List<UILabel> m_rangeList = null;
	private List<UILabel> m_damageList = null;
	#endregion

	#region Initialize
	// スキル表示ウィンドウ.
	public static BelongingsSkillDetailWindow Show()
	{
		// Plays the sound effect before the window is created, the same as Generate.
		SoundManager.GetInstance().GenerateSE(222, 0, false);
		
		string path = "Scene/Belongings/BelongingsSkillDetailWindow";
		GameObject window = SubMenuBase.ShowWindow(path, null);
			
		// SKILLWindow単体を返します.
		_instance = window.GetComponent<BelongingsSkillDetailWindow>();
		// Show and Generate both overwrite _instance, so GetInstance returns the most recently
		// created window.
		return _instance;
	}
	
	// 自分自身用のウィンドウ生成
	public static BelongingsSkillDetailWindow Generate()
	{
		SoundManager.GetInstance().GenerateSE(222, 0, false);
		
		string path = "Scene/Belongings/BelongingsSkillDetailWindow";
		// Unlike Show, this bypasses SubMenuBase; such windows are removed through Destroy.
		GameObject window = ResourceUtility.InstantiatePrefab(path, true);
		
		// 全体的に小さいので調整
		window.transform.localScale = window.transform.localScale / 540.0f;
		// 表示面を変更
		NGUITools.SetLayer(window, LayerMask.NameToLayer("FrontWindow"));

		// ウィンドウをセット.
		_instance = window.GetComponent<BelongingsSkillDetailWindow>();
		return _instance;

	}

	// 自身の取得
	public static BelongingsSkillDetailWindow GetInstance()
	{
		return _instance;
	}

	// 初期化処理
	public void Initialize(BaseMonoBehaviour parent, BelongingsElementData element, int skillIndex)
	{
		// 親の保管
		m_parent = parent;
		// 親玩具のデータ
		m_element = element;
		// スキル位置
		m_skillIndex = skillIndex;

		// サイズ固定なのでここで格納する.

		// 表示する順番が変に成らないように議す
		m_rangeList = new List<UILabel>(m_gridRange.GetComponentsInChildren<UILabel>());
		// Sorting by sibling index makes list order follow the grid's layout order, which the
		// coordinate-to-index formula depends on.
		m_rangeList.Sort((l1, l2) => l1.transform.GetSiblingIndex() - l2.transform.GetSiblingIndex());

		m_damageList = new List<UILabel>(m_gridDamage.GetComponentsInChildren<UILabel>());
		m_damageList.Sort((l1, l2) => l1.transform.GetSiblingIndex() - l2.transform.GetSiblingIndex());

		// とりあえず表示は消しておく
		m_nonWindow.gameObject.SetActive(false);

		// 表示元によって親を切り替える
		if(m_parent is CharaMenuComponent) {
			
			// This sets up the same near-invisible cover and click-blocking collider used when the
			// change window is opened from the character menu.
			GameObject background = base.gameObject.transform.FindDeep("Background").gameObject;
			// ガワを作ることで、CharaMenuComponent側で背景をクリックした時のイベントを止める
			UITexture texture = background.GetComponent<UITexture>();
			texture.alpha = 0.01f;

			BoxCollider collider = base.gameObject.AddComponent<BoxCollider>();
			collider.size = new Vector3(2002, 1146, 0);

			UIPanel panel = base.gameObject.GetComponent<UIPanel>();
			panel.depth = 23;

			UIPanel skill_panel = m_skillPanel.gameObject.GetComponent<UIPanel>();
			// The skill panel is placed one depth above the window panel so the icon draws on top.
			skill_panel.depth = 24;
		} else if(m_parent is AlchemySkillSlotComponent) {

			// For this parent the extra panel is shown and the close button calls Destroy rather
			// than CloseSelf.
			m_nonWindow.gameObject.SetActive(true);

			m_close.SetAction(Destroy);
		}

		// スキルの初期表示
		MenuSkillComponent skillComponent = null;
		// A skillId above 0 means the slot is filled. Otherwise a fixed message name, an empty
		// description and an empty icon are shown, and no range is drawn.
		if(element.skillInfoArray[skillIndex].skillId > 0)
		{
			UIUtilities.UIUtility.SetLabel(base.gameObject, "Name", element.skillInfoArray[skillIndex].name);
			// Escaped backslash-n sequences in the skill text become real line breaks.
			UIUtilities.UIUtility.SetLabel(base.gameObject, "Description", element.skillInfoArray[skillIndex].text.Replace("\\n", "\n"));
			skillComponent = MenuSkillComponent.GenerateByActionSkillId(element.skillInfoArray[skillIndex].skillId);
			_GenerateRange(element.skillInfoArray[skillIndex].skillId);
			if(skillComponent != null)
			{
				// The used state of the icon comes from skillIdUse.
				skillComponent.ToggleUsed(element.skillInfoArray[skillIndex].skillIdUse);
			}
		}
		else
		{
			UIUtilities.UIUtility.SetLabelById(base.gameObject, "Name", "IDC_TEXT_0001289");
			UIUtilities.UIUtility.SetLabel(base.gameObject, "Description", string.Empty);
			skillComponent = MenuSkillComponent.GenerateEmpty();
		}
		if(skillComponent != null)
		{
			// The icon is parented only if one was generated.
			skillComponent.SetParent(m_skillPanel);
		}
	}

	// skillIdからエリア生成
	private void _GenerateRange(int skillId)
	{
		// 範囲の取得 表示を切り替える部分
		List<DamageDefines.DAMAGE_SEARCH_INFO> rangeList = DamageUtility.GetAllDamagePosList(skillId, -1);
		// Every entry's targetPos cell is coloured yellow on the range grid; coordinates outside
		// 0..10 are ignored by _SetRangeColor.
		foreach(var item in rangeList)
		{
			if(item.targetPos != null)
			{
				_SetRangeColor(item.targetPos[0], item.targetPos[1], FSColorUtility.ToColor("#F7F310FF"));
			}
		}

		// ターゲット指定で優先順位を入れ替えら無い用に
		List<DamageDefines.DAMAGE_SEARCH_INFO> targetList = new List<DamageDefines.DAMAGE_SEARCH_INFO>();
		// Entries are chosen in this order: those targeting (5,5); if there are none, those
		// targeting (5,6); if there are still none, those sharing the first entry's targetPos. For
		// example, with targets (5,6) and (3,3) and none at (5,5), the (5,6) entries are chosen.
		targetList = rangeList.Where(e => e.targetPos != null && e.targetPos[0] == 5 && e.targetPos[1] == 5).ToList();
		if(targetList.Count() == 0)
		{
			// 5,5に無かったらプレイヤーの範囲の0,0に
			targetList = rangeList.Where(r => r.targetPos != null && r.targetPos[0] == 5 && r.targetPos[1] == 6).ToList();
		}

		if(targetList.Count() == 0 && rangeList.Count > 0)
		{
			// どちらにも無ければlist[0]をとる
			DamageDefines.DAMAGE_SEARCH_INFO target = rangeList[0];
			if(target.targetPos != null)
			{
				targetList = rangeList.Where(r => r.targetPos != null && r.targetPos[0] == target.targetPos[0] && r.targetPos[1] == target.targetPos[1]).ToList();
			}
		}

		foreach(var item in targetList)
		{
			// For each chosen entry, the damage grid cell at its pos, not its targetPos, is
			// coloured red.
			_SetDamageColor(item.pos[0], item.pos[1], FSColorUtility.ToColor("#E44142FF"));
		}

		// ここでターゲットポイントを表示
		// 先頭に来たものに座らせておく
		if(targetList.Count > 0)
		{
			// The marker is reparented under the damage label at the first chosen target, and
			// ResetTransform places it on that cell. _GetDamage returns null for coordinates
			// outside 0..10.
			UILabel target = _GetDamage(targetList[0].targetPos[0], targetList[0].targetPos[1]);
			m_targetPoint.transform.SetParent(target.transform);
			m_targetPoint.gameObject.ResetTransform();
		}
		else
		{
			// With no chosen target, the marker object is destroyed instead.
			NGUITools.Destroy(m_targetPoint.gameObject);
		}
	}

	// 指定の座標の範囲を変更する
	private void _SetRangeColor(int x, int y, Color color)
	{
		// スキルの感覚は0~10,0~10 になってるはずでおk
		if(0 <= x && x <= 10 && 0 <= y && y <= 10)
		{
			// 表示は上から0となってるので
			m_rangeList[((10 - y) * 11) + x].color = color;
		}
	}

	// 指定の座標のダメージ登録色を変更する
	private void _SetDamageColor(int x, int y, Color color)
	{
		// Rangeのグリッドと同じ方法でとらなければ同じ位置にも入らないので
		if(0 <= x && x <= 10 && 0 <= y && y <= 10)
		{
			// The y axis is flipped because row 0 is drawn at the top. For example, (x 5, y 6)
			// gives (10 - 6) * 11 + 5 = 49.
			m_damageList[((10 - y) * 11) + x].color = color;
		}
	}

	// 指定ののダメージラベルを取得する
	private UILabel _GetDamage(int x, int y)
	{
		if(0 <= x && x <= 10 && 0 <= y && y <= 10)
		{
			return (m_damageList[((10 - y) * 11) + x]);
		}
		// Coordinates outside 0..10 yield null.
		return null;
	}

	// ウィンドウを閉じる.
	public override void CloseSelf()
	{
		base.CloseSelf();
	}

	/// <summary>
	/// Meant for windows made by Generate: destroys each child object, clears the references, then
	/// destroys the window's own game object.
	/// </summary>
	public void Destroy()
	{
		// 自分で作った場合は破棄
		
		NGUITools.Destroy(m_skillPanel);
		NGUITools.Destroy(m_gridRange.gameObject);
		NGUITools.Destroy(m_gridDamage.gameObject);
		if(m_targetPoint != null)
		{
			NGUITools.Destroy(m_targetPoint.gameObject);
		}
		NGUITools.Destroy(m_close.gameObject);
		NGUITools.Destroy(m_nonWindow);

		m_skillPanel = null;
		m_gridRange = null;
		m_gridDamage = null;
		m_targetPoint = null;
		m_close = null;
		m_nonWindow = null;

		NGUITools.Destroy(gameObject);
	}
	#endregion
}
