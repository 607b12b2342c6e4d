using UnityEngine;
using Xunit;

public class NguiTests
{
	[Fact]
	public void AdjustWidthAspectRateKeepsTheAtlasSpritesRatioPaddingIncluded()
	{
		GameObject atlasObj = new GameObject("atlas");
		UIAtlas atlas = atlasObj.AddComponent<UIAtlas>();
		atlas.spriteList.Add(new UISpriteData { name = "icon", width = 26, height = 44, paddingLeft = 2, paddingRight = 2, paddingTop = 3, paddingBottom = 3 });
		UISprite sprite = new GameObject("sprite").AddComponent<UISprite>();
		sprite.atlas = atlas;
		sprite.spriteName = "icon";
		sprite.height = 100;

		SpriteUtility.AdjustWidthAspectRate(sprite);

		// full size 30x50, so height 100 gives width 60
		Assert.Equal(60, sprite.width);
	}
}
