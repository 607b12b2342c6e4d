/*
 * Resizes a UISprite's width so it keeps its atlas image's padded aspect ratio at its current
 * height.
 */
using UnityEngine;
public class SpriteUtility
{
  public static void AdjustWidthAspectRate(UISprite sprite)
  {
    UISpriteData atlasSprite = sprite.GetAtlasSprite();
    int fullHeight = atlasSprite.height + atlasSprite.paddingTop + atlasSprite.paddingBottom;
    int fullWidth = atlasSprite.width + atlasSprite.paddingRight + atlasSprite.paddingLeft;
    // Height 50 over padded height 20 gives scale 2.5, so padded width 40 yields width 100, with
    // any fraction truncated.
    float scale = (float) sprite.height / (float) fullHeight;
    sprite.width = (int) (scale * fullWidth);
  }
}
