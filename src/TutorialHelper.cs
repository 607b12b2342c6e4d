/*
 * Recognises the two tutorial stages by fixed dungeon and stage ids and builds the data those
 * stages use. _GetStateType is the single check; IsTutorial and GetUserPartyParam both go through
 * it. GetUserPartyParam returns a fixed three-hero party per phase. ConvertTutorialParam turns
 * each tutorial_hero row into a user hero with one weapon and four armors, numbering them so each
 * hero points at its own gear.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チュートリアルの設定を返します
/// </summary>
public class TutorialHelper {

	/// <summary>
	/// NONE is 0, so a default-valued STATE_TYPE means the stage is not a tutorial.
	/// </summary>
	public enum STATE_TYPE
	{
		NONE		=0, //なし
		PHASE1		=1, //第1フェイズ
		PHASE2 		=2	//第2フェイズ
	}


	/// <summary>
	/// Fills the three caller lists with user-side records built from the tutorial_hero table;
	/// every path that finishes returns true.
	/// </summary>
	static public bool ConvertTutorialParam( 
		ref List< UserHeroParam > userHeroParamList,
		ref List< UserWeaponParam > userWeaponParamList,
		ref List< UserArmorParam > userArmorParamList )
	{

		// Clearing first means entries the caller passed in are lost and a repeated call does not
		// add duplicates.
		userHeroParamList.Clear ();
		userWeaponParamList.Clear ();
		userArmorParamList.Clear ();

		List< TutorialHeroParam > list = GameManager.GetInstance ().GetParamManager ().GetTutorialHeroParamList ();
		
		// Equipment ids come from this counter: the first hero's gear gets 11 to 15, the second 21
		// to 25, and so on.
		int id = 10;
		foreach (TutorialHeroParam param in list) {
						
			// The hero's experience_point is copied from the level table row for its level.
			HeroLevelParam heroLevelParam = GameManager.GetInstance ().GetParamManager ().SearchHeroLevelParam (param.level);


			UserHeroParam userHeroParam = new UserHeroParam ();

			// The hero's own id comes from the row, not from the counter.
			userHeroParam.id 				= param.id;
			userHeroParam.hero_id 			= param.hero_id;
			userHeroParam.level 			= param.level;
			userHeroParam.experience_point 	= heroLevelParam.exp;
			userHeroParam.str_point 		= param.str_point;
			userHeroParam.vit_point 		= param.vit_point;
			userHeroParam.int_point 		= param.int_point;
			userHeroParam.agi_point 		= param.agi_point;
			userHeroParam.dex_point 		= param.dex_point;
			// These ids must equal the ids given below to the weapon and armor records so the hero
			// links to them.
			userHeroParam.user_weapon_id	= id +1;
			userHeroParam.user_head_armor_id= id +2;
			userHeroParam.user_body_armor_id= id +3;
			userHeroParam.user_accessory_id	= id +4;
			userHeroParam.user_attachment_id= id +5;

			userHeroParamList.Add( userHeroParam );

			UserWeaponParam userWeaponParam = new UserWeaponParam();
			userWeaponParam.id					= id + 1;
			userWeaponParam.weapon_id			= param.weapon_id;
			// Only the first two skill slots are filled and in use; slots 3 and 4 are zero and
			// off.
			userWeaponParam.skill_frame_num		= 2;
			userWeaponParam.action_skill_id_1	= param.action_skill_id1;
			userWeaponParam.action_skill_id_2	= param.action_skill_id2;
			userWeaponParam.action_skill_id_3	= 0;
			userWeaponParam.action_skill_id_4	= 0;
			userWeaponParam.action_skill_id_1_use = true;
			userWeaponParam.action_skill_id_2_use = true;
			userWeaponParam.action_skill_id_3_use = false;
			userWeaponParam.action_skill_id_4_use = false;
			userWeaponParam.strengthening		= 0;
			userWeaponParam.correction_value	= 0;
			userWeaponParamList.Add( userWeaponParam );

			
			UserArmorParam userArmorParamHead = new UserArmorParam();
			userArmorParamHead.id = id + 2;
			// The four armor records get armor_type 1, 2, 3 and 4 in the order head, body,
			// accessory, attachment.
			userArmorParamHead.armor_type = 1;
			userArmorParamHead.armor_id = param.head_armor_id;
			userArmorParamHead.passive_skill_id = 0;
			userArmorParamHead.passive_skill_id_use = false;
			userArmorParamHead.strengthening = 0;
			userArmorParamHead.correction_value = 0;
			userArmorParamList.Add ( userArmorParamHead );

			UserArmorParam userArmorParamBody = new UserArmorParam();
			userArmorParamBody.id = id + 3;
			userArmorParamBody.armor_type = 2;
			userArmorParamBody.armor_id = param.body_armor_id;
			userArmorParamBody.passive_skill_id = 0;
			userArmorParamBody.passive_skill_id_use = false;
			userArmorParamBody.strengthening = 0;
			userArmorParamBody.correction_value = 0;
			userArmorParamList.Add( userArmorParamBody );
			
			UserArmorParam userArmorParamAccessory = new UserArmorParam();
			userArmorParamAccessory.id = id + 4;
			userArmorParamAccessory.armor_type = 3;
			userArmorParamAccessory.armor_id = param.accessory_id;
			userArmorParamAccessory.passive_skill_id = 0;
			userArmorParamAccessory.passive_skill_id_use = false;
			userArmorParamAccessory.strengthening = 0;
			userArmorParamAccessory.correction_value = 0;
			userArmorParamList.Add( userArmorParamAccessory );
			
			UserArmorParam userArmorParamAttachment = new UserArmorParam();
			userArmorParamAttachment.id = id + 5;
			userArmorParamAttachment.armor_type = 4;
			userArmorParamAttachment.armor_id = param.attachment_id;
			userArmorParamAttachment.passive_skill_id = 0;
			userArmorParamAttachment.passive_skill_id_use = false;
			userArmorParamAttachment.strengthening = 0;
			userArmorParamAttachment.correction_value = 0;
			userArmorParamList.Add( userArmorParamAttachment );

			// Stepping by 10 leaves room for the five ids each hero uses, so blocks never overlap.
			id += 10;
		}

		return true;
	}


	/// <summary>
	/// ユーザーパーティーを生成します
	/// </summary>
	/// <returns>The user party param.</returns>
	static public UserPartyParam GetUserPartyParam( int dungeonId, int stageId )
	{
		UserPartyParam userPartyParam = new UserPartyParam ();

		// For any non-tutorial stage the caller gets a fresh UserPartyParam with no field set
		// here.
		if( !TutorialHelper.IsTutorial( dungeonId, stageId ) )
		{
			return userPartyParam;
		}

		userPartyParam.party_number = 1;

		// IsTutorial has passed, so only PHASE1 or PHASE2 can arrive here.
		switch( _GetStateType( dungeonId, stageId ) )
		{

			case TutorialHelper.STATE_TYPE.PHASE1:
			{
				userPartyParam.leader_hero_id		= 1000000;
				userPartyParam.first_party_hero_id	= 1000100;
				userPartyParam.second_party_hero_id	= 1000600;
				break;
			}
			case TutorialHelper.STATE_TYPE.PHASE2:
			{
				userPartyParam.leader_hero_id		= 1000300;
				userPartyParam.first_party_hero_id	= 1000200;
				userPartyParam.second_party_hero_id	= 1000400;
				break;
			}
		}

		return userPartyParam;
	}

	/// <summary>
	/// ステートタイプを返します
	/// </summary>
	/// <returns>The state type.</returns>
	/// <param name="dungeonId">Dungeon identifier.</param>
	/// <param name="stageId">Stage identifier.</param>
	static private STATE_TYPE _GetStateType( int dungeonId, int stageId )
	{
		STATE_TYPE ret = STATE_TYPE.NONE;

		// Only exact pairs match: dungeon 200100 with stage 200110 gives PHASE1 and with 200120
		// gives PHASE2, so any other stage in that dungeon is NONE.
		if( dungeonId == 200100 && stageId == 200110 )			//ここにチュートリアルのダンジョンIDとステージIDを登録するったら登録する！
		{
			ret = STATE_TYPE.PHASE1;
		}
		else if( dungeonId == 200100 && stageId == 200120 )		//ここにチュートリアルのダンジョンIDとステージIDを登録するったら登録する！
		{
			ret = STATE_TYPE.PHASE2;
		}

		return ret;
	}

	/// <summary>
	/// チュートリアルかどうかを返します
	/// </summary>
	/// <returns><c>true</c> if this instance is tutorial the specified dungeonId stageId; otherwise, <c>false</c>.</returns>
	/// <param name="dungeonId">Dungeon identifier.</param>
	/// <param name="stageId">Stage identifier.</param>
	static public bool IsTutorial( int dungeonId, int stageId )
	{
		// True for exactly the two pairs recognised in _GetStateType.
		return ( _GetStateType( dungeonId, stageId ) != TutorialHelper.STATE_TYPE.NONE );
	}
}
