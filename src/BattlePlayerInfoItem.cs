/*
 * Shows one player's panel during a battle: name, rating line, current point, title emblem, player
 * number, hero icon, rank icons and a highlight frame. CreateInstance instantiates the prefab,
 * stores the point info and fills the widgets through _Initialize. Battle code then updates the
 * panel through SetPoint, SetRank, SwitchBright and SetPlayerType. SetPoint keeps the value it
 * replaces, so GetPrevPoint and GetPoint give a before and after pair.
 */
using UnityEngine;

public class BattlePlayerInfoItem : BaseMonoBehaviour
{
	[SerializeField] private
	GameObject			 m_lblPlayerName;

	[SerializeField] private
	GameObject			 m_lblPlayerPoint;
	
	[SerializeField] private
	UISprite			m_SprtRankFirstIcon;
	
	[SerializeField] private
	UISprite			m_SprtRankSecondIcon;

	[SerializeField] private
	UISprite			m_SprtCharaIcon;

	[SerializeField] private
	UISprite			m_imgFrame;
	
	[SerializeField] private
	UISprite			m_sprtTitle;

	[SerializeField] private
	UILabel				m_lblRatingPoint;

	[SerializeField] private
	UISprite			m_sprtPlayerNo;

	/// <summary>
	/// Last value passed to SetRank; 0 until SetRank is first called.
	/// </summary>
	private int			m_currentRank;

    private int			m_point;

    /// <summary>
    /// The point that info held before the latest SetPoint call.
    /// </summary>
    private int			m_prevPoint;
    
	public BattleDefine.BATTLE_POINT_INFO info;

	private int			rank;

	//-------------------------------------------------------------------------
	/**
	 * インスタンス生成(StaticMethod)
	 */
	//-------------------------------------------------------------------------
	public static BattlePlayerInfoItem CreateInstance( BattleDefine.BATTLE_POINT_INFO info )
	{
		// 生成用プレハブパス
		string prefab_path = "UI/battle/BattlePlayerInfoItem";
		
		// インスタンス化
		GameObject obj = ResourceUtility.InstantiatePrefab( prefab_path );
		// info must be assigned before _Initialize runs, because _Initialize reads every field it
		// shows from it.
		BattlePlayerInfoItem comp = obj.GetComponent<BattlePlayerInfoItem>();
		comp.info = info;
		comp._Initialize();
		return comp;
	}
	
	//-------------------------------------------------------------------------
	/**
	 * 起動処理
	 */
	public override void Awake()
	{
		base.Awake();

		// Awake blanks the name and point, hides both rank icons and the frame, and clears the
		// title sprite, so nothing stale shows before _Initialize.
		UIUtilities.UIUtility.SetLabelInChildren(m_lblPlayerName, null);
		UIUtilities.UIUtility.SetLabelInChildren(m_lblPlayerPoint, null);
		
		GameObjectUtility.SetActive( m_SprtRankFirstIcon, false );
		GameObjectUtility.SetActive( m_SprtRankSecondIcon, false );
		
		GameObjectUtility.SetActive( m_imgFrame, false );
		
		m_sprtTitle.spriteName = null;
	}
	
    
    //-------------------------------------------------------------------------
    /**
     * 終了時に破棄
     */
    public override void OnDestroy()
    {
        base.OnDestroy();

		// アイコンのアトラスを解放
		MahotobiUtility.RequestIconAtlasDestroy( MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_CHR.GetVariable() );
		// The title atlas released here is the one _Initialize loads for the emblem.
		MahotobiUtility.RequestIconAtlasDestroy( MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_TITLE.GetVariable() );
    }
    
	//-------------------------------------------------------------------------
	/**
	 * 初期化
	 */
	private void _Initialize()
	{
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		UIUtilities.UIUtility.SetLabelInChildren(m_lblPlayerName, info.userName);



		// The rating line's prefix depends on whether the battle is an auto battle; the line is
		// "prefix：value" with a full-width colon, so prefix P and ratingPoint 1500 give "P：1500".
		string autoBattleMessage = paramManager.GetMessage( BattleStateManager.GetInstance().IsAutoBattle() ?  "IDC_TEXT_0000296" : "IDC_TEXT_0000295" );

		string stringRatingPoint = string.Format("{0}：{1}", autoBattleMessage, info.ratingPoint );
		m_lblRatingPoint.text = stringRatingPoint;
		// Because info.point is passed back in, the previous and current points start out equal.
		SetPoint( info.point );


		GameBattleData gameBattleData = GameManager.GetInstance().GetGameDataManager().GetBattleData();
        // The emblem uses the rating kept in battle data for this player type, looked up apart
        // from the info.ratingPoint shown in the label.
        int rating = gameBattleData.GetRatingPoint( info.playerType );

		TitleParam paramTitle = paramManager.GetTitleRating(rating);
		
		// 称号アイコンのアトラスを取得
		m_sprtTitle.atlas = MahotobiUtility.GetIconAtlas( MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_TITLE.GetVariable() );
		m_sprtTitle.spriteName = paramTitle.emblem_resource_name;
		
		//プレイヤーナンバーを格納
		MahotobiUtility.SetupPlayerNoSprite(m_sprtPlayerNo, info.playerType);


	}

	//-------------------------------------------------------------------------
	/**
	 * 得点をセットする
     * @param point ポイント (skillBattlePoint) 
	 */
	public void SetPoint(int point)
	{
		// For example, with info.point at 10, SetPoint(25) stores 10 as the previous point, sets
		// both info.point and m_point to 25, and formats 25 into the point label.
		ParameterManager paramManager = GameManager.GetInstance().GetParamManager();

		// 前回の値を覚えておく
        m_prevPoint = info.point;
	
		// ポイントをセット
        info.point = point;

        m_point	= point;

		UIUtilities.UIUtility.SetLabelInChildren(m_lblPlayerPoint, paramManager.GetMessage("IDC_TEXT_0002007", info.point));
		
	}

	//-------------------------------------------------------------------------
	/**
	 * 直前のポイントを取得
	 */
	public int GetPrevPoint()
	{
		return m_prevPoint;
	}

    public int GetPoint()
	{
		return m_point;
	}

	//-------------------------------------------------------------------------
	/**
	 * 明るさのスイッチング
	 */
	public void SwitchBright(bool isActive)
	{
		// The frame is shown only while the panel is highlighted.
		GameObjectUtility.SetActive( m_imgFrame, isActive );
	}

	//-------------------------------------------------------------------------
	/**
	 * プレイヤータイプをセット
	 */
	public void SetPlayerType(CharacterDefine.PLAYER_TYPE playerType)
	{
        CharacterManager	characterManager = CharacterManager.GetInstance();

		// Without a controller for that player type the method returns and the hero icon stays as
		// it was.
		CharacterCtrl comp = characterManager.GetPlayerCtrl( playerType);

	
		if( comp == null)
		{
			return ;
		}
		
		ParameterManager		paramManager = ParameterManager.GetInstance();
		// The hero icon comes from the hero param of the controller's hero id.
		HeroParam param = paramManager.GetHeroParam( comp.GetHeroId() );
		
		// アイコンを設定
		MahotobiUtility.SetupHeroIcon(m_SprtCharaIcon, param.hero_icon_id);
	
	}

	//-------------------------------------------------------------------------
	/**
	 * ランクの取得
	 */
	public int GetRank()
	{
		return m_currentRank;
	}

	//-------------------------------------------------------------------------
	/**
     * ランクのセット 
	 * @param rank ランク順番
	 */
	public void SetRank(int rank)
	{
		// Rank 1 shows the first icon, rank 2 the second, ranks 3 and 4 hide both; any other value
		// leaves the icons unchanged but is still stored.
		switch (rank)
		{
		case 1:
			// 王冠表示
			GameObjectUtility.SetActive( m_SprtRankFirstIcon, true );
			GameObjectUtility.SetActive( m_SprtRankSecondIcon, false );
			break;
		case 2:
			// シルバーメダル表示
			GameObjectUtility.SetActive( m_SprtRankFirstIcon, false );
			GameObjectUtility.SetActive( m_SprtRankSecondIcon, true );
			break;
		case 3:
			// 表示しない
			GameObjectUtility.SetActive( m_SprtRankFirstIcon, false );
			GameObjectUtility.SetActive( m_SprtRankSecondIcon, false );
			break;
		case 4:
			// 表示しない
			GameObjectUtility.SetActive( m_SprtRankFirstIcon, false );
			GameObjectUtility.SetActive( m_SprtRankSecondIcon, false );
			break;
		}
		
		m_currentRank = rank;
	}
}
