/*
 * Builds NGUI widgets on bare GameObjects, drives them through their own methods or the OnClick
 * message, and checks the widget state that results. Each test makes its own objects and shares
 * nothing with the others. The scroll view and table tests also run a player-loop frame, because
 * part of their work happens in a frame rather than at once.
 */
using UnityEngine;
using Xunit;

public class NguiTests
{
	[Fact]
	public void AdjustWidthAspectRateKeepsTheAtlasSpritesRatioPaddingIncluded()
	{
		GameObject atlasObj = new GameObject("atlas");
		UIAtlas atlas = atlasObj.AddComponent<UIAtlas>();
		// Padding is added to the trimmed size: 26+2+2 by 44+3+3.
		atlas.spriteList.Add(new UISpriteData { name = "icon", width = 26, height = 44, paddingLeft = 2, paddingRight = 2, paddingTop = 3, paddingBottom = 3 });
		UISprite sprite = new GameObject("sprite").AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = "icon";
		sprite.height = 100;

		SpriteUtility.AdjustWidthAspectRate(sprite);

		// full size 30x50, so height 100 gives width 60
		Assert.Equal(60, sprite.width);
	}

	[Fact]
	public void TappingAToggleColoursItsLabelsAndRunsOnChange()
	{
		GameObject go = new GameObject("toggle");
		MhtbToggle toggle = go.AddComponent<MhtbToggle>();
		// The label is a child widget of the toggle's object, so the toggle can colour it.
		UILabel label = NGUITools.AddWidget<UILabel>(go);
		// The first colour is expected on the label's colour and the second on its effect colour.
		toggle.SetPressedLabelColor(Color.red, Color.white);
		int changes = 0;
		EventDelegate.Add(toggle.onChange, () => changes++);

		// the engine's touch reaches the object as the OnClick message
		PlayerLoop._Invoke(toggle, "OnClick");

		Assert.True(toggle.value);
		Assert.Equal(Color.red, label.color);
		Assert.Equal(Color.white, label.effectColor);
		Assert.Equal(1, changes);
	}

	[Fact]
	public void ScrollViewTellsOfReachingTheBottomOncePerArrival()
	{
		GameObject go = new GameObject("scroll");
		go.AddComponent<UIPanel>();
		MhtbScrollView view = go.AddComponent<MhtbScrollView>();
		UIProgressBar bar = new GameObject("bar").AddComponent<UIProgressBar>();
		view.verticalScrollBar = bar;
		int bottoms = 0;
		view.onScrollBottom = () => bottoms++;
		// This frame runs before the bar moves, so the view's Start has run before any value
		// changes.
		PlayerLoop.RunFrame();

		bar.value = 0.5f;
		bar.value = 1f;
		// Of the five values, only the two moves to 1 are expected to count. Neither 0.9995, right
		// after reaching the bottom, nor the drop to 0.3 adds an arrival.
		bar.value = 0.9995f;
		bar.value = 0.3f;
		bar.value = 1f;

		Assert.Equal(2, bottoms);
	}

	[Fact]
	public void RemovingAGridRowLaysTheActiveRowsOutAgainWithoutTheGap()
	{
		UIGrid grid = new GameObject("grid").AddComponent<UIGrid>();
		grid.arrangement = UIGrid.Arrangement.Vertical;
		grid.cellHeight = 50f;
		Transform[] rows = new Transform[4];
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = new GameObject("row" + i).transform;
			rows[i].parent = grid.transform;
		}
		rows[2].gameObject.SetActive(false);

		// This leaves rows 1, 2 and 3 under the grid.
		grid.RemoveAt(0);
		grid.RefleshPosition();

		// the inactive row is listed still (no hideInactive), but takes no cell
		Assert.Equal(3, grid.Count());
		// With cellHeight 50, the vertical cells step down from 0. Row 1 takes 0, inactive row 2
		// is skipped, and row 3 takes -50.
		Assert.Equal(new Vector3(0f, 0f, 0f), rows[1].localPosition);
		Assert.Equal(new Vector3(0f, -50f, 0f), rows[3].localPosition);
	}

	[Fact]
	public void AButtonRunsItsActionOnATapOnlyWhileEnabledAndShowsItsDisabledSprite()
	{
		GameObject go = new GameObject("button");
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = "cmn_btn_l05_off";
		MhtbButton button = go.AddComponent<MhtbButton>();
		button.SetDisableSE(true);
		button.ReloadSprite();
		int clicks = 0;
		button.SetAction(() => clicks++);

		// the engine's touch reaches the button as the OnClick message
		PlayerLoop._Invoke(button, "OnClick");
		// After this, the second tap must not run the action, so clicks stays 1.
		button.isEnabled = false;
		PlayerLoop._Invoke(button, "OnClick");

		Assert.Equal(1, clicks);
		Assert.False(go.GetComponent<BoxCollider>().enabled);
		Assert.Equal("cmn_btn_l05_neg", sprite.spriteName);
	}

	[Fact]
	public void TableSortInParentLaysTheWidgetsOutSideBySideOnTheNextFrame()
	{
		GameObject list = new GameObject("list");
		UISprite first = NGUITools.AddWidget<UISprite>(list);
		UISprite second = NGUITools.AddWidget<UISprite>(list);
		first.width = second.width = 40;
		first.height = second.height = 20;

		// Either child can be passed; both widgets under its parent are laid out.
		UIUtilities.UIUtility.TableSortInParent(first.gameObject);
		PlayerLoop.RunFrame();

		// centred widgets: each sits half its size in from its cell's top-left corner
		Assert.Equal(new Vector3(20f, -10f, 0f), first.transform.localPosition);
		// The second 40-wide cell starts at x 40, so its centre is at 60.
		Assert.Equal(new Vector3(60f, -10f, 0f), second.transform.localPosition);
	}
}
