using UnityEngine;

/// <summary>
/// キャラクターのターゲット制御（ハンドルはキャラクターのハンドル）
/// </summary>
public class CharacterTargetCtrl : TargetCtrl
{
	public void Initialize(int chrHandle)
	{
		m_handle = chrHandle;
	}

	public CharacterCtrl GetChrCtrl()
	{
		return GameManager.GetInstance().GetCharacterManager().GetCharacterByHandle(m_handle);
	}

	public override int[] GetPosition()
	{
		CharacterCtrl chr = GetChrCtrl();
		return chr != null ? chr.GetMapPosition() : null;
	}

	public override Vector3 GetModelPosition()
	{
		CharacterCtrl chr = GetChrCtrl();
		return chr != null ? chr.GetPosition() : Vector3.zero;
	}

	public override int GetHp()
	{
		return GetChrCtrl().GetStatus().GetHpValue();
	}

	public override int GetMaxHp()
	{
		return GetChrCtrl().GetStatus().GetMaxHpValue();
	}

	public override CharacterDefine.PLAYER_TYPE GetPlayerType()
	{
		return GetChrCtrl().GetPlayerType();
	}
}
