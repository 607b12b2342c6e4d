/*
 * A clickable party slot that shows one hero's 3D model on a map panel and switches the panel's
 * textures to mark selection. Initialize must run first: it stores the parent menu, finds the
 * ChrAnchor child, has the button report this slot to the parent, loads the two texture sets and
 * applies the unselected look. UpdateInfo builds the model under the anchor from armor and weapon
 * data looked up through the parent, spawns an effect and starts the idle animation after a delay.
 * Passing null clears the slot instead. ToggleSelect reads the textures that Initialize loaded.
 */
using UnityEngine;

/// <summary>
/// パーティ人物コンポーネント
/// </summary>
public class AssignChrComponent : BaseMonoBehaviour
{

	// 親
	PartyMenuComponent	m_parent;
	// 実フラグ
	bool					m_isSelect;
	// アンカー
	GameObject			m_chrAnchor;
	// モデル
	HeroModel			m_model;
	// テクチャ
	Texture				m_selectTexBg;
	/// <summary>
	/// The m_select* textures are applied by ToggleSelect(true) and the m_base* ones by Initialize
	/// and ToggleSelect(false); all of them stay null until Initialize runs.
	/// </summary>
	Texture				m_selectTexFrame;
	Texture				m_selectTexIcon;
	Texture				m_baseTexBg;
	Texture				m_baseTexFrame;

	/// <summary>
	/// ヒーローID
	/// </summary>
	public int heroId { get; set; }

	/// <summary>
	/// ヒーロータイプ
	/// </summary>
	public  CharacterDefine.HERO_TYPE heroType { get; private set; }

	/// <summary>
	/// 初期化
	/// </summary>
	public void Initialize(PartyMenuComponent parent, CharacterDefine.HERO_TYPE type)
	{
		// The parent is needed later by the button action and by UpdateInfo's armor and weapon
		// lookups.
		m_parent = parent;
		this.heroType = type;

		// ボタン登録
		this.m_chrAnchor = this.transform.FindDeep("ChrAnchor");
		// Clicking the slot only hands this component to the parent's SelectAssign; the slot does
		// not change its own selection state here.
		var button = GetComponent<MhtbButton>();
		button.SetAction(() =>
		{
			this.m_parent.SelectAssign(this);
		});

		// テクスチャ登録
		if (this.m_selectTexBg == null) {
			// Each texture is loaded only while its field is null, so calling Initialize again
			// reuses the assets already loaded.
			this.m_selectTexBg = Resources.Load("MapParts/Texture/prty_mark_l") as Texture;
		}
		if (this.m_selectTexFrame == null) {
			this.m_selectTexFrame = Resources.Load("MapParts/Texture/prty_mark_mcircle_l") as Texture;
		}
		if (this.m_selectTexIcon == null) {
			this.m_selectTexIcon = Resources.Load("MapParts/Texture/prty_mark_mcircle_s") as Texture;
		}
		if (this.m_baseTexBg == null) {
			this.m_baseTexBg = Resources.Load("MapParts/Texture/prty_mark") as Texture;
		}
		if (this.m_baseTexFrame == null) {
			this.m_baseTexFrame = Resources.Load("MapParts/Texture/prty_mcircle") as Texture;
		}

		// テクスチャ反映
		var meshRenderer = this.FindDeepComponent<MeshRenderer>("MapPanel");
		// The panel starts with the unselected look (base background, no decal, base frame), the
		// same textures ToggleSelect(false) applies, but m_isSelect is not reset here.
		meshRenderer.material.SetTexture("_MainTex", this.m_baseTexBg);
		meshRenderer.material.SetTexture("_DecalTex", null);
		meshRenderer.material.SetTexture("_FrameTex", this.m_baseTexFrame);
	}

	/// <summary>
	/// すべて情報の更新。nullは空を表示する。
	/// </summary>
	/// <param name="userHeroParam"></param>
	public void UpdateInfo(UserHeroParam userHeroParam)
	{
		var coroutineManager = GameManager.GetInstance().GetCoroutineManager();
		var paramManager = GameManager.GetInstance().GetParamManager();
		var sfxManager = GameManager.GetInstance().GetSfxManager();

		// 指定のキャラクターを表示させる
		if (userHeroParam != null) {

			// モデルがいたら抹殺
			if (this.m_model != null) {
				// The old HeroModel component and its children are removed first, so the anchor
				// holds only the model built below.
				this.DestroyModel();
			}

			this.heroId = userHeroParam.hero_id;
			// This also clears any children left under the anchor when no model was recorded,
			// before the new HeroModel is added to it.
			this.m_chrAnchor.transform.DestroyChildren();
			this.m_model = m_chrAnchor.AddComponent<HeroModel>();

			// モデル初期化に必要な情報-
			HeroModelInfo heroModelInfo = new HeroModelInfo();
			heroModelInfo.heroId = userHeroParam.hero_id;
			HeroParam heroParam = paramManager.GetHeroParam(userHeroParam.hero_id);
			ArmorParam bodyArmorParam = this.m_parent.SearchArmorModelParam(userHeroParam.user_body_armor_id);
			ArmorParam headArmorParam = this.m_parent.SearchArmorModelParam(userHeroParam.user_head_armor_id);
			ArmorParam attachArmorParam = this.m_parent.SearchArmorModelParam(userHeroParam.user_attachment_id);
			WeaponParam weaponParam = this.m_parent.SearchWeaponModelParam(userHeroParam.user_weapon_id);

			// When the head armor is hidden, both head ids are set to empty strings and
			// hairHiddenFlag keeps its default. When it is not hidden but no head armor param is
			// found, all three head fields keep their defaults.
			heroModelInfo.isHeadArmorHidden = userHeroParam.head_armor_hidden_flag;
			if (heroModelInfo.isHeadArmorHidden) {
				// 隠している場合は空を入れる
				heroModelInfo.headArmorModelId = string.Empty;
				heroModelInfo.headArmorTextureId = string.Empty;
			}
			else {
				if (headArmorParam != null) {
					heroModelInfo.headArmorModelId = headArmorParam.model_id;
					heroModelInfo.headArmorTextureId = headArmorParam.texture_id;
					heroModelInfo.hairHiddenFlag = headArmorParam.hair_hidden_flag;
				}
			}

			if (bodyArmorParam != null) {
				heroModelInfo.bodyArmorModelId = bodyArmorParam.model_id;
				// Heroes whose is_guri flag is true get the armor's guri_texture_id; all others
				// get its texture_id.
				heroModelInfo.bodyArmorTextureId = heroParam.is_guri ? bodyArmorParam.guri_texture_id : bodyArmorParam.texture_id;
			}

			if (attachArmorParam != null) {
				heroModelInfo.attachArmorModelId = attachArmorParam.model_id;
				heroModelInfo.attachArmorTextureId = attachArmorParam.texture_id;
				heroModelInfo.attachJoint = attachArmorParam.joint_name;
			}

			heroModelInfo.weaponModelId = weaponParam.model_id;
			heroModelInfo.weaponTextureId = weaponParam.texture_id;

			// モデルを初期化
			this.m_model.Initialize(heroModelInfo, true, null, "Character");

			// エフェクトを出す
			var initParam							= new SfxDefines.SFX_INIT_PARAM();
			initParam.sfxId							= 35100;
			// The effect position depends on whether the anchor's yaw is exactly 0 and on the hero
			// type. For example, BUDDY_1 gets (1.5, 0, -3) at yaw 0 and (-3, 0, -2.5) at any other
			// yaw. Types other than the three listed get (-1, 0, 0) in both cases.
			if (this.m_chrAnchor.transform.eulerAngles.y == 0f) {
				if (this.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER) {
					initParam.pos = new Vector3(-1f, 0f, -3f);
				}
				else if (this.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1) {
					initParam.pos = new Vector3(1.5f, 0f, -3f);
				}
				else if (this.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2) {
					initParam.pos = new Vector3(-1f, 0f, -0.5f);
				}
				else {
					initParam.pos = new Vector3(-1f, 0f, 0f);
				}
			}
			else {
				if (this.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_PLAYER) {
					initParam.pos = new Vector3(-0.5f, 0f, -2.5f);
				}
				else if (this.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_1) {
					initParam.pos = new Vector3(-3f, 0f, -2.5f);
				}
				else if (this.heroType == CharacterDefine.HERO_TYPE.HERO_TYPE_BUDDY_2) {
					initParam.pos = new Vector3(0f, 0f, -4.5f);
				}
				else {
					initParam.pos = new Vector3(-1f, 0f, 0f);
				}
			}
			initParam.layerName						= "Sfx";
			sfxManager.GenerateSfx(initParam, null, null);

			//遅延しないとアニメーションが正常に動かないので
			coroutineManager.ExecuteCoroutineAction(() =>
			{
				// The lambda reads m_model when it fires, so it plays on whichever model the slot
				// holds at that moment.
				this.InitAnimator();
			}, 1f);
		}
		// 指定のキャラクターを表示させない
		else {
			// A heroId of -1 marks the slot as empty.
			this.heroId = -1;
			this.DestroyModel();
		}
	}

	/// <summary>
	/// アニメーション初期化
	/// </summary>
	private void InitAnimator()
	{
		this.m_model.PlayAnime("MenuIdle");
	}

	/// <summary>
	/// モデルの抹殺
	/// </summary>
	public void DestroyModel()
	{
		// モデルが死ねばおさらばばい
		while (this.m_chrAnchor.transform.childCount > 0) {
			// Each pass destroys child 0, and the loop ends only when childCount reaches zero, so
			// every Destroy call must detach the child at once.
			NGUITools.Destroy(this.m_chrAnchor.transform.GetChild(0).gameObject);
		}
		// Removes the HeroModel component itself from the anchor, after its child objects have
		// been destroyed.
		Destroy(this.m_model);
	}

	/// <summary>
	/// フラグ
	/// </summary>
	public bool IsSelected()
	{
		return this.m_isSelect;
	}

	/// <summary>
	/// フラグを切り替える
	/// </summary>
	public void ToggleSelect(bool isSelect)
	{
		// The flag is stored before the textures are swapped, so IsSelected reports the new state
		// straight away.
		this.m_isSelect = isSelect;

		// テクスチャ反映
		var meshRenderer = this.FindDeepComponent<MeshRenderer>("MapPanel");
		if (this.m_isSelect) {
			meshRenderer.material.SetTexture("_MainTex", this.m_selectTexBg);
			meshRenderer.material.SetTexture("_DecalTex", this.m_selectTexIcon);
			meshRenderer.material.SetTexture("_FrameTex", this.m_selectTexFrame);
		}
		else {
			meshRenderer.material.SetTexture("_MainTex", this.m_baseTexBg);
			meshRenderer.material.SetTexture("_DecalTex", null);
			meshRenderer.material.SetTexture("_FrameTex", this.m_baseTexFrame);
		}
	}

	/// <summary>
	/// When the slot is destroyed, every HeroModel component still on the anchor is destroyed with
	/// it.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();

		// モデルが死ねばおさらばばい
		foreach (var model in this.m_chrAnchor.GetComponents<HeroModel>()) {
			NGUITools.Destroy(model);
		}
	}
}
