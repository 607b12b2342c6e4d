/*
 * Parameter holders for scenes and screens, all derived from the empty abstract Attribute declared
 * here, which is not System.Attribute.
 */
using UnityEngine;

public abstract class Attribute
{
}
public class BattleRecordAttribute : Attribute
{
}

public class LoadSceneAttribute : Attribute
{
	public string					callSceneName;
	public MainMenuSceneAttribute	mainmenuAttr;
}

public class PartyAttribute : Attribute
{
	/// <summary>
	/// Values run from 0 in declaration order.
	/// </summary>
	public enum DISP_MODE
	{
		NORMAL = 0,
		BATTLE,
		DUNGEON,
		AUTO_BATTLE,
	};

	public DISP_MODE							mode				{get; set;}

	public DungeonStageParam					selectedDungeonStage{get; set;}
	public DungeonParam							selectDungeonParam  {get; set;}
	public UserDungeonStageParam				selectUserDungeonStageParam {get; set;}
}

public class ResourceDownloadSceneAttribute : Attribute
{
	public ResourceDownloadDefine.PHASE phase;
	public System.Action                onEndDownload;
}

public class TitleAttribute : Attribute
{
	public	TitleSceneDefine.WINDOW	mode{get; set;}
	public LanguageOptionDefine.LANGUAGE_TYPE languageType{get; set;}
}
