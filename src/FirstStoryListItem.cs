/*
 * List entry for one hero story. CreateInstance instantiates the prefab, sets StoryParam and runs
 * OnInit, which fills the title, the thumbnail from the story thumbnail atlas and the play button.
 * OnDestroy asks for that atlas to be released.
 */
using UnityEngine;
using System;

public class FirstStoryListItem : BaseMonoBehaviour
{
	[SerializeField]
	private UILabel		m_lblTitle;
	[SerializeField]
	private ButtonHandler		m_btnPlay;
	[SerializeField]
	private UISprite	m_sprtThumbnail;
	[SerializeField]
	private UISprite	m_spritBackground;

	private bool m_enabled = true;

	public HeroStoryParam       StoryParam{get; private set;}
	public Action               OnClickPlayButton{get;set;}
	
	
	public static FirstStoryListItem CreateInstance(HeroStoryParam param)
	{
		var prefab = Resources.Load<UnityEngine.Object>("Scene/Common/FirstStoryItem");
		var obj = Instantiate(prefab) as GameObject;
		var com = obj.SafeGetComponent<FirstStoryListItem>();
		
		// StoryParam must be set before OnInit, which reads it.
		com.StoryParam = param;
		com.OnInit();
		return com;
	}

	public void SetEnabled(bool enabled)
	{
		if (!enabled)
		{
			Color grayColor = Color.gray;
			// Disabling turns the thumbnail's "_on" name into "_off" and adds "_neg" to the
			// background; enabling only restores tapping.
			m_sprtThumbnail.spriteName = m_sprtThumbnail.spriteName.Replace("_on", "_off");
			m_spritBackground.spriteName = m_spritBackground.spriteName + "_neg";
		}
		m_btnPlay.SetTapEnabled(enabled);
		m_enabled = enabled;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		MahotobiUtility.RequestIconAtlasDestroy(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_STORY_THUM.GetVariable());
		m_lblTitle = null;
		m_btnPlay = null;
		m_sprtThumbnail = null;
	}
	
	private void OnInit()
	{
		if (StoryParam == null)
		{
			// With no StoryParam the play button is left without an action.
			DebugLog.LogError("HeroStoryParamがnull");
			return;
		}

		m_lblTitle.text	= StoryParam.title;
		
		var atlas= MahotobiUtility.GetIconAtlas(MenuDefine.ATLAS_TYPE.ATLAS_TYPE_ICON_STORY_THUM.GetVariable());
		m_sprtThumbnail.atlas = atlas;
		m_sprtThumbnail.spriteName = StoryParam.resource_name +"_thum_on";

		m_btnPlay.SetClickAction(_OnClickPlay);
	}
	
	private void _OnClickPlay()
	{
		ActionUtility.Call(OnClickPlayButton);
	}
}
