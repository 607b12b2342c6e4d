/// <summary>
/// Collects the sounds that one SpriteStudio event plays. The constructor adds a first entry only
/// for a nonzero id, so calling it with no arguments gives an empty list. AddParam appends entries,
/// each destroyed when its event ends unless _endDestroy is false.
/// </summary>
public class SpriteStudioSoundParamList
{
	public System.Collections.Generic.List<SpriteStudioSoundParam> soundList = new System.Collections.Generic.List<SpriteStudioSoundParam>();

	public SpriteStudioSoundParamList(int _id = 0, float _delay = 0.0f, float _startTime = 0.0f, bool _endDestroy = true, int _voiceType = 0)
	{
		if (_id != 0) {
			AddParam(_id, _delay, _startTime, _endDestroy, _voiceType);
		}
	}

	public void AddParam(int _id, float _delay = 0.0f, float _startTime = 0.0f, bool _endDestroy = true, int _voiceType = 0, int heroId = 0)
	{
		SpriteStudioSoundParam param = new SpriteStudioSoundParam();
		param.id = _id;
		param.delay = _delay;
		param.startTime = _startTime;
		param.endDestroy = _endDestroy;
		param.voiceType = _voiceType;
		// voiceType carries the voice group id; a hero id plays that hero's voice group.
		if (heroId != 0) {
			// A nonzero heroId overrides any _voiceType passed in.
			param.voiceType = GameManager.GetInstance().GetParamManager().GetHeroParam(heroId).voice_group_id;
		}
		soundList.Add(param);
	}
}
