/// <summary>
/// Describes one segment of a SpriteStudio playback: the frame range, looping and skip flags,
/// optional replacement textures and sounds, and a callback run as the segment starts. Create fills
/// every property from its arguments and defaults to a non-looping, non-skippable segment with no
/// extras.
/// </summary>
public class SpriteStudioEvent
{
	public int startFrame { get; set; }
	public int endFrame { get; set; }

	public int seId { get; set; }
	public float seDelay { get; set; }

	public bool loop { get; set; }
	public bool skip { get; set; }
	public System.Action begincallback { get; set; }

	public SpriteStudioReplaceTexture texData { get; set; }
	public SpriteStudioSoundParamList soundData { get; set; }

	public static SpriteStudioEvent Create(
		int _start, int _end, bool _loop = false, bool _skip = false,
		SpriteStudioReplaceTexture _texData = null, SpriteStudioSoundParamList _soundData = null,
		int _seId = 0, float _seDelay = 0.0f, System.Action _begincallback = null
	) {
		return new SpriteStudioEvent() {
			startFrame = _start,
			endFrame = _end,
			loop = _loop,
			skip = _skip,
			texData = _texData,
			soundData = _soundData,
			seId = _seId,
			seDelay = _seDelay,
			begincallback = _begincallback,
		};
	}
}
