/*
 * Fills a character detail panel from one hero element. Reload replaces the character icon, writes
 * the level, HP, SP, attack, defence, rate and point-sum labels, then looks up master parameters
 * for the experience bar and for the passive and hero skill names and descriptions. Initialize
 * must run first so the two hold-press buttons open their description windows while held. Reload
 * also hides both windows, so a window opened for the previous hero does not stay up.
 */
using System;
using UnityEngine;

using UnityEngine.UI;

public class CharaInfoComponent : BaseMonoBehaviour
{
	[Inject]
	private GameObject m_btnStory;
	[Inject]
	private UILabel m_lblCharaName;
	
	[Inject]
	private GameObject m_expBar;
	[Inject]
	private UILabel m_lblExp;

	[Inject]
	private UILabel m_lblLevel;
	[Inject]
	private UILabel m_lblHp;
	[Inject]
	private UILabel m_lblSp;
	
	[Inject]
	private UILabel m_lblPhysicalAtkValue;
	[Inject]
	private UILabel m_lblPhysicalAtkLabel;
	
	[Inject]
	private UILabel m_lblPhysicalDefValue;
	
	[Inject]
	private UILabel m_lblMagicAtkValue;
	
	[Inject]
	private UILabel m_lblMagicDefValue;
	[Inject]
	private UILabel m_lblMagicDefLabel;
	
	[Inject]
	private UILabel m_lblCriticalValue;
	[Inject]
	private UILabel m_lblCriticalLabel;
	[Inject]
	private UILabel m_lblEvasionValue;
	[Inject]
	private UILabel m_lblEvasionLabel;
	[Inject]
	private UILabel m_lblAccuracyLabel;
	[Inject]
	private UILabel m_lblAccuracyValue;

	[Inject]
	private UILabel m_lblDexterity;
	[Inject]
	private UILabel m_lblStr;
	[Inject]
	private UILabel m_lblInt;
	[Inject]
	private UILabel m_lblVit;
	[Inject]
	private UILabel m_lblAgi;

	//	スキル
	[Inject]
	private UILabel m_lblPassiveSkill;
	[SerializeField]
	private UILabel m_lblHeroSkill;

	//	パッシブスキル説明
	[SerializeField]
	private UISprite m_passiveWindow;
	[SerializeField]
	private UILabel m_passiveName;
	[SerializeField]
	private UILabel m_passiveInfo;
	[SerializeField]
	private HoldPressBtn m_passiveButton;

	//	主人公スキル説明
	[SerializeField]
	private UISprite m_heroSkillWindow;
	[SerializeField]
	private UILabel m_heroSkillWindowName;
	[SerializeField]
	private UILabel m_heroSkillWindowDescription;
	[SerializeField]
	private HoldPressBtn m_heroSkillButton;

	//	キャラアイコンプレハブ
	[SerializeField]
	private GameObject m_chrIconObj;

	public override void Start()
	{
		base.Start ();
	}
	
	//	初期化関数
	public void Initialize(CharaMenuComponent parent )
	{
		//	パッシブスキル説明
		m_passiveButton.SetActionHoldPress( this._PassiveOn );
		// Releasing the button hides the window again. Apart from these callbacks, only Reload
		// touches the two description windows, and it always closes them.
		m_passiveButton.SetActionFree( this._PassiveOff );

		//	主人公スキル説明
		m_heroSkillButton.SetActionHoldPress( this._HeroSKillWindowOn );
		m_heroSkillButton.SetActionFree( this._HeroSKillWindowOff );
	}

	//	キャラ情報再表示
	public void Reload( CharaMenuDefines.HERO_ELEMENT element )
	{		
		var paramManager = GameManager.GetInstance().GetParamManager();

		//	パッシブスキル説明は畳む
		m_passiveWindow.gameObject.SetActive( false );
		m_heroSkillWindow.gameObject.SetActive( false );

		//	以前に生成されていたアイコンを削除する
		var chrIcon = m_chrIconObj.GetComponentInChildren<MenuItemComponent>();
		if( null != chrIcon )
			UnityEngine.Object.Destroy( chrIcon.gameObject );
		//	新たにキャラアイコンを生成し
		var charaIcon = MenuItemComponent.GenerateByHeroId(element.heroId, false);
		charaIcon.SetParent(m_chrIconObj);

		//	キャラ名
		m_lblCharaName.SetText(element.name.ToString());
		//	レベル
		m_lblLevel.SetText(element.level.ToString());
		//	HP
		m_lblHp.SetText(element.hp);
		//	SP
		m_lblSp.SetText(element.sp);
		//	攻撃力
		if(element.phyAtk < element.phyAtkRequestStatus) {
			// When the stat is below its required value, the shortfall is appended as a negative
			// number inside colour markup. For example, phyAtk 80 against a requirement of 100
			// gives "80([ff0000]-20[-])". Otherwise only the value is shown. The same pattern
			// repeats for physical defence and both magic stats.
			string param = element.phyAtk + "([ff0000]" + ( element.phyAtk - element.phyAtkRequestStatus ) + "[-])";
			m_lblPhysicalAtkValue.SetText(param);
		} else {
			m_lblPhysicalAtkValue.SetText(element.phyAtk);
		}

		//	物理防御力
		if(element.phyDef < element.phyDefRequestStatus) {
			string param = element.phyDef + "([ff0000]" + ( element.phyDef - element.phyDefRequestStatus ) + "[-])";
			m_lblPhysicalDefValue.SetText(param);
		} else {
			m_lblPhysicalDefValue.SetText(element.phyDef);
		}

		//	魔法攻撃
		if(element.magAtk < element.magAtkRequestStatus) {
			string param = element.magAtk + "([ff0000]" + ( element.magAtk - element.magAtkRequestStatus ) + "[-])";
			m_lblMagicAtkValue.SetText(param);
		} else {
			m_lblMagicAtkValue.SetText(element.magAtk);
		}

		//	魔法防御力
		if(element.magDef < element.magDefRequestStatus) {
			string param = element.magDef + "([ff0000]" + ( element.magDef - element.magDefRequestStatus ) + "[-])";
			m_lblMagicDefValue.SetText(param);
		} else {
			m_lblMagicDefValue.SetText(element.magDef);
		}

		//	クリティカル
		m_lblCriticalValue.SetText(element.critical);
		//	回避
		m_lblEvasionValue.SetText(element.avoid);
		//	命中
		m_lblAccuracyValue.SetText(element.hit);

		//	器用さ
		m_lblDexterity.SetText(element.dexPointSum);
		//	力強さ
		m_lblStr.SetText(element.strPointSum);
		//	知力
		m_lblInt.SetText(element.intPointSum);
		//	タフさ
		m_lblVit.SetText(element.vitPointSum);
		//	素早さ
		m_lblAgi.SetText(element.agiPointSum);

		//	ここからマスタ参照
		var heroParam = paramManager.GetHeroParam( element.heroId );
		// With no master entry for the hero, the experience and skill labels keep whatever the
		// previous Reload wrote.
		if( heroParam != null ) {

			//	経験値を設定
			if( element.level < heroParam.max_level ) {
				//	最大レベルじゃなければ
				var currHeroLevelParam = paramManager.SearchHeroLevelParam( element.level );
				var nextHeroLevelParam = paramManager.SearchHeroLevelParam( element.level + 1 );

				// Progress is measured from this level's exp value to the next level's, and a
				// missing level entry counts as 0. For example, values 100 and 160 with
				// experiencePoint 130 show "30／60".
				int prevExperience= currHeroLevelParam != null ? currHeroLevelParam.exp : 0;
				int nextExperience= nextHeroLevelParam != null ? nextHeroLevelParam.exp : 0;
				int currentExperience = element.experiencePoint - prevExperience;
				int needExperience = nextExperience - prevExperience;
				
				m_lblExp.SetText( currentExperience + "／" + needExperience );

				var expBarForeground = m_expBar.transform.FindDeepComponent<UISprite>("fg", true);

				// The bar is resized only when the span is positive, which avoids dividing by
				// zero. Width is the ratio times 690, so 30/60 gives 345, and a width of 0 hides
				// the foreground sprite.
				if( needExperience > 0 ) {
					int percentage = Mathf.RoundToInt( ( float)currentExperience / ( float )needExperience * 690);
					expBarForeground.width = percentage;
					expBarForeground.gameObject.SetActive( 0 != percentage );
				}
			} else {
				//	最大に達していれば
				var currHeroLevelParam = paramManager.SearchHeroLevelParam( element.level - 1 );
				// At max level the span runs from level-1's value to level's value. Excess
				// experience is clamped, so with a span of 200 and 350 gained the label reads
				// "200／200" and the bar is full width.
				var nextHeroLevelParam = paramManager.SearchHeroLevelParam( element.level );

				int prevExperience= currHeroLevelParam != null ? currHeroLevelParam.exp : 0;
				//	最大経験値は固定値( 最大レベルの獲得経験値 - その前レベルの獲得経験値 )
				int nextExperience= nextHeroLevelParam != null ? nextHeroLevelParam.exp : 0;
				int currentExperience = element.experiencePoint - prevExperience;
				int needExperience = nextExperience - prevExperience;

				// んでもって、上限超えてたらそれを現在経験値とする
				if( currentExperience > needExperience ) {
					currentExperience = needExperience;
				}
				
				m_lblExp.SetText( currentExperience + "／" + needExperience );

				var expBarForeground = m_expBar.transform.FindDeepComponent<UISprite>("fg", true);
				if( needExperience > 0 ) {
					int percentage = Mathf.RoundToInt( ( float)currentExperience / ( float )needExperience * 690);
					expBarForeground.width = percentage;
					expBarForeground.gameObject.SetActive( 0 != percentage );
				}
			}


			//	パッシブスキル
			var passiveSkillParam = paramManager.GetPassiveSkillParam( heroParam.passive_skill_id );
			// Without a passive skill entry the name shows "-" and the hold button is hidden, so
			// the empty description window cannot be opened.
			if( passiveSkillParam != null ) {

				//	右側のリスト
				m_lblPassiveSkill.SetText( passiveSkillParam.name );

				//	説明部分
				m_passiveName.SetText( passiveSkillParam.name );
				m_passiveInfo.SetText( passiveSkillParam.text );
				m_passiveButton.gameObject.SetActive( true );

			} else {
				//	リスト
				m_lblPassiveSkill.SetText( "-" );

				//	説明
				m_passiveName.SetText( "-" );
				m_passiveInfo.SetText( string.Empty );
				m_passiveButton.gameObject.SetActive( false );
			}

			//	主人公スキル
			var actionSkillParam = paramManager.GetActionSkillParam( heroParam.action_skill_id_sp );
			// The hero skill is looked up by the SP action skill id and follows the same rule: a
			// missing entry gives "-", an empty description and a hidden button.
			m_lblHeroSkill.SetText( actionSkillParam != null ? actionSkillParam.name : "-" );
			m_heroSkillWindowName.SetText( actionSkillParam != null ? actionSkillParam.name : "-" );
			m_heroSkillWindowDescription.SetText( actionSkillParam != null ? actionSkillParam.text : string.Empty );
			m_heroSkillButton.gameObject.SetActive( actionSkillParam != null );
		}
	}

	//	説明窓表示
	private void _PassiveOn()
	{
		m_passiveWindow.gameObject.SetActive( true );
	}
	
	//	説明窓非表示
	private void _PassiveOff()
	{
		m_passiveWindow.gameObject.SetActive( false );
	}

	//	主人公スキル説明ウィンドウをオン
	private void _HeroSKillWindowOn()
	{
		m_heroSkillWindow.gameObject.SetActive( true );
	}

	//	主人公スキル説明ウィンドウをオフ
	private void _HeroSKillWindowOff()
	{
		m_heroSkillWindow.gameObject.SetActive( false );
	}
}
