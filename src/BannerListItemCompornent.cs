/*
 * Builds one main-menu banner entry from a prefab, keeps its banner parameters, hooks the banner's
 * button to a click handler and shows the banner texture. CreateInstance must store the parameters
 * before initializing, because initialization reads the texture resource from them; a click then
 * picks a screen from the parameters' transition type.
 */
using UnityEngine;

public class BannerListItemCompornent : BaseMonoBehaviour
{
	[SerializeField]
	private GameObject m_bannar = null;

	private BannerParam m_info;

	/// <summary>
	/// インスタンス作成
	/// </summary>
	public static BannerListItemCompornent CreateInstance(BannerParam param)
	{
		var go = ResourceUtility.InstantiatePrefab("Scene/MainMenu/BannerListItem",true);
		var comp = GameObjectUtility.SafeGetComponent<BannerListItemCompornent>(go );
		// Set before _Initialize, which reads m_info.resource to load the texture.
		comp.m_info = param;
		comp._Initialize();
		return comp;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void _Initialize(){

		UIUtilities.UIUtility.SetButtonActionInChildren( m_bannar, new EventDelegate.Callback( OnClickBannar ) , true );

		var bannarTexture = MahotobiUtility.GetMainBannarTexture(m_info.resource);

		var bannar = m_bannar.GetComponent<UITexture>();
		var box = m_bannar.GetComponent<BoxCollider>();
		// All three must exist; otherwise the prefab's own texture and collider height stay
		// unchanged.
		if( bannarTexture != null && bannar != null && box != null ) {
			bannar.mainTexture = bannarTexture;
			box.size = new Vector3( box.size.x , 230.0f , box.size.z );
		}
	}

	// 押されたとき
	private void OnClickBannar() {
		var sceneManager = GameManager.GetInstance().GetSceneManager();
		var mainMenuScene = sceneManager.GetScene() as MainMenuScene;
		// Transition types other than the two cases below do nothing on click.
		switch(m_info.transition_type)
		{
		case (int)MainMenuDefine.BannerTransitionType.GACHA:
			mainMenuScene.ShowSubWindow("Scene/Gacha/GachaListScene", null , true , true );
			break;
		case (int)MainMenuDefine.BannerTransitionType.DUNGEON_EVENT:
			mainMenuScene.OnClickDungeonBtn( DungeonSelectMenuDefines.DUNGEON_TYPE.DUNGEON_TYPE_EVENT );
			break;
		}
	}


}
