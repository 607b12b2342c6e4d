/*
 * Gives UIUtility's label, button, toggle, sprite, colour and visibility setters GameObject
 * extension-method syntax. Each method passes its receiver and arguments unchanged to the
 * UIUtility method of the same name and returns what that method returns. Null handling and how a
 * child name is resolved are therefore decided entirely by UIUtility.
 */
using UnityEngine;
using System;
using UIUtilities;

/**
 * @class GameObjectExtensions
 * @brief GameObjectの拡張メソッドのうち、UIUtilityでラベル・ボタン・スプライトを設定するものです。
 **/
public static partial class GameObjectExtensions
{
	/// <summary>
	/// The one-argument self.SetActive(bool) still binds to GameObject's own method, because an
	/// instance method with matching arguments wins over an extension. Only the (string, bool) form
	/// reaches here.
	/// </summary>
	public static void SetActive( this GameObject self, string name, bool isActive )
	{
		UIUtility.SetActive( self, name, isActive );
	}

	public static void SetLabel( this GameObject self, string name, object text )
	{
		UIUtility.SetLabel( self, name, text );
	}

	public static void SetLabelInChildren( this GameObject self, string text )
	{
		UIUtility.SetLabelInChildren( self, text );
	}

	public static void SetLabelInChildrenById( this GameObject self, string messageId )
	{
		UIUtility.SetLabelInChildrenById( self, messageId );
	}

	public static void SetLabelColor( this GameObject self, Color color )
	{
		UIUtility.SetLabelColor( self, color );
	}

	public static void SetSpriteName( this GameObject self, string spriteName )
	{
		UIUtility.SetSpriteName( self, spriteName );
	}

	public static UISprite GetSprite( this GameObject self, string name )
	{
		return UIUtility.GetSprite( self, name );
	}

	public static void SetButtonAction( this GameObject self, EventDelegate.Callback callback )
	{
		UIUtility.SetButtonAction( self, callback );
	}

	public static void SetButtonAction( this GameObject self, string name, EventDelegate.Callback callback )
	{
		UIUtility.SetButtonAction( self, name, callback );
	}

	/// <summary>
	/// includeInactive defaults to true here, unlike FindDeep, which defaults to false.
	/// </summary>
	public static void SetButtonActionInChildren( this GameObject self, EventDelegate.Callback callback, bool includeInactive = true )
	{
		UIUtility.SetButtonActionInChildren( self, callback, includeInactive );
	}

	public static void SetToggleActionInChildren( this GameObject self, Action<bool> action )
	{
		UIUtility.SetToggleActionInChildren( self, action );
	}

	public static void SetButtonEnabled( this GameObject self, bool enabled )
	{
		UIUtility.SetButtonEnabled( self, enabled );
	}

	public static void SetButtonEnabledInChildren( this GameObject self, bool enabled )
	{
		UIUtility.SetButtonEnabledInChildren( self, enabled );
	}

	public static void SeMhtbtButtonEnabled( this GameObject self, bool enabled )
	{
		UIUtility.SeMhtbtButtonEnabled( self, enabled );
	}

	public static void SetAlphaInChildren( this GameObject self, float alpha )
	{
		UIUtility.SetAlphaInChildren( self, alpha );
	}

	public static void SetColorInChildren( this GameObject self, Color color )
	{
		UIUtility.SetColorInChildren( self, color );
	}

	public static void SetTextureInChildren( this GameObject self, Texture texture )
	{
		UIUtility.SetTextureInChildren( self, texture );
	}

	public static void SetVisible( this GameObject self, bool visible )
	{
		UIUtility.SetVisible( self, visible );
	}
}
