/// <summary>
/// 数を数えるロック。ロック要請の数だけ解除要請があるまでロックしたまま
/// </summary>
public class SimpleLock
{
	/// <summary>
	/// Count of outstanding lock requests. The lock is held while this is above zero.
	/// </summary>
	private int m_lockCount = 0;

	public void Initialize()
	{
		m_lockCount = 0;
	}

	public void RequestLock()
	{
		m_lockCount++;
	}

	public void RequestUnlock()
	{
		// Extra unlocks are ignored, so the count never goes negative.
		if (m_lockCount > 0)
		{
			m_lockCount--;
		}
	}

	public bool IsRequestLocked()
	{
		return m_lockCount > 0;
	}
}
