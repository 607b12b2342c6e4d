using System.Collections;
using System.Collections.Generic;
using UIUtilities;
using UnityEngine;

public class TrainingBoostListItemCompornent : BaseMonoBehaviour
{
	[SerializeField]
	private MhtbButton m_btnPurchase;

	[SerializeField]
	private UILabel m_lblName;

	[SerializeField]
	private UILabel m_lblPrice;

	private TrainingBoostWindow m_parent;

	private TrainingBoostParam m_boost;

	private GemPurchaseMenuComponent m_gemPurchaseMenuComponent;

	public override void Awake()
	{
		base.Awake ();
	}

	public static TrainingBoostListItemCompornent Generate()
	{
		var obj = ResourceUtility.InstantiatePrefab ("Scene/Training/TrainingBoostItem");
		var comp = obj.GetComponent<TrainingBoostListItemCompornent> ();
		return comp;
	}

	public void Initialize( TrainingBoostWindow parent, TrainingBoostParam boost, bool isBoost )
	{
		ParameterManager paramManager = GameManager.GetInstance ().GetParamManager ();

		m_parent = parent;
		m_boost = boost;

		if( isBoost == false )
		{
			m_btnPurchase.SetAction( OnClickPurchase );
		}else
		{
			m_btnPurchase.isEnabled = false;
		}

		var boostTimes = TrainingMenuDefine.Constants.TRAINING_BOOST_DATA[ m_boost.boost_type ][ 0 ];

		m_lblName.text = paramManager.GetMessage("IDC_TEXT_0001997", boostTimes);
		m_lblPrice.text = "x" + m_boost.use_magic_stone + "";
	}

	private void _ToBuyGem( bool isPositive )
	{
		if( isPositive && null == m_gemPurchaseMenuComponent )
        {
            m_gemPurchaseMenuComponent = GemPurchaseMenuComponent.ShowSubMenuWindow ();
        }
	}

	private void OnClickPurchase()
	{
		object[] args = new object[] { m_boost.use_magic_stone.ToString(), TrainingMenuDefine.Constants.TRAINING_BOOST_DATA[ m_boost.boost_type ][ 0 ] };

		var guiManager = GameManager.GetInstance ().GetGUIManager ();
		guiManager.GenerateConfirmWindow ("IDC_TEXT_0002006", _TrainingBoost , args);
	}


	private void _TrainingBoost( bool isPositive )
	{
		if(isPositive)
		{
			//---ボタン効果音
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			soundManager.GenerateSE( 217, 0, false);

			var gameDataManager = GameManager.GetInstance ().GetGameDataManager ();
			var user = gameDataManager.GetUserData ();
			var magicStone = user.totalMagicStone;

			if(m_boost.use_magic_stone <= magicStone)
			{
				var gameNetwork = GameManager.GetInstance ().GetNetwork ();
				var systemData = GameManager.GetInstance ().GetGameDataManager ().GetSystemData ();
				WWWForm wwwForm = new WWWForm ();
				wwwForm.AddField ("session_id", systemData.GetSessionId ());
				wwwForm.AddField ("master_version", systemData.GetMasterVersion ());
				wwwForm.AddField ("boost_type", m_boost.boost_type);

				gameNetwork.RequestConnection ("api/training/boost", wwwForm, _RequestTrainingBoost,null,true);
			}else
			{
				GUIManager guiManager = GameManager.GetInstance().GetGUIManager();
				guiManager.GenerateConfirmWindow("IDC_TEXT_0001763", _ToBuyGem, "IDC_TEXT_0001851", "IDC_TEXT_0000850");
			}
		}
	}

	private void _RequestTrainingBoost(string json)
	{
		ParameterManager pManager = GameManager.GetInstance().GetParamManager();
		var user = GameManager.GetInstance().GetGameDataManager().GetUserData();

		Dictionary<string, object> dictionary = (Dictionary<string, object>)MiniJSON.Json.Deserialize(json);
		
		//--- パラメータ更新処理
		if (dictionary.ContainsKey("user_magic_stone")) 
		{
			IDictionary userMagicStoneDict = dictionary["user_magic_stone"] as IDictionary;
			UserMagicStoneParam userMagicStone = pManager.LoadParamByJSON<UserMagicStoneParam>( userMagicStoneDict );
			var mainMenuScene = GameManager.GetInstance().GetSceneManager().GetScene() as MainMenuScene;
			if( mainMenuScene != null )
			{
				mainMenuScene.UpdateUserParam(user.user, userMagicStone);
			}
		}
		
		//---ユーザーパラメータ取得
		UserParam userParam = pManager.LoadParamByJSON<UserParam>(dictionary, "user" );
		m_parent.SetUserParam (userParam);

		List<UserTrainingParam> userTrainingList = pManager.LoadParamListByJSON<UserTrainingParam>(dictionary, "user_training_list" );

		string serverNowTime = (string)dictionary["now_date"];
        
		m_parent.SetServerTime (serverNowTime);

		m_parent.ReSettingMenu (userTrainingList);
	}
}


public class TrainingBoostParam
{
	public int boost_type;

	//秘石利用数
	public int use_magic_stone;
}
