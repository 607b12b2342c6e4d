/*
 * Maps material name prefixes to the texture that replaces those materials during an event.
 */
using UnityEngine;

public class SpriteStudioReplaceTexture
{
	public System.Collections.Generic.Dictionary<string, Texture> dic = new System.Collections.Generic.Dictionary<string, Texture>();
}
