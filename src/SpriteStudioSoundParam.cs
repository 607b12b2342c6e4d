/// <summary>
/// One sound an event plays. voiceType 0 means a sound effect, and any other value means a voice
/// group.
/// </summary>
public class SpriteStudioSoundParam
{
	public int id { get; set; }
	public int voiceType { get; set; }
	public float delay { get; set; }
	public float startTime { get; set; }
	public bool endDestroy { get; set; }
}
