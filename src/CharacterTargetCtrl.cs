/*
 * Answers target queries for the character behind a handle. Position queries give null or
 * Vector3.zero when no character is found, while the HP and player-type queries call straight into
 * the character and need one to exist.
 */
using UnityEngine;

/// <summary>
/// キャラクターのターゲット制御（ハンドルはキャラクターのハンドル）
/// </summary>
public class CharacterTargetCtrl : TargetCtrl
{
	private CharacterCtrl m_chrCtrl = null;

	public void Initialize(int chrHandle)
	{
		m_handle = chrHandle;
		// Clearing the cache makes a reused target look up its new handle instead of keeping the
		// old character.
		m_chrCtrl = null;
	}

	// 登録時はまだマネージャに居ないので、最初に要る時に探して覚えておく
	// （倒されてマネージャから外れた後も、カメラが最後の位置を追えるように）
	public CharacterCtrl GetChrCtrl()
	{
		if (m_chrCtrl == null)
		{
			m_chrCtrl = GameManager.GetInstance().GetCharacterManager().GetCharacterByHandle(m_handle);
		}
		return m_chrCtrl;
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
