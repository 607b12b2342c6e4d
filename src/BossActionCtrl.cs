/// <summary>
/// Gives a boss its own hero state and attack controllers, set up before the shared action
/// controllers. Each frame it ticks the state controller ahead of the shared update. Its map object
/// and panel effect overrides are empty, so neither does anything for a boss.
/// </summary>
public class BossActionCtrl : CharacterActionCtrl
{
	private HeroStateCtrl		m_stateCtrl;
	private HeroAttackCtrl		m_attackCtrl;

	public	BossActionCtrl()
	{
	}

	public override void		Initialize( CharacterCtrl owner )
	{
		m_stateCtrl	= new HeroStateCtrl();
		if( m_stateCtrl != null )
		{
			m_stateCtrl.Initialize( owner );
		}

		m_attackCtrl	= new HeroAttackCtrl();
		if( m_attackCtrl != null )
		{
			m_attackCtrl.Initialize( owner );
		}

		base.Initialize( owner );
	}

	public override void		Update()
	{
		if( m_stateCtrl != null )
		{
			m_stateCtrl.Update();
		}

		base.Update();
	}

	public override void		OnObjectEffect()
	{
	}

	public override	void		OnPanelEffect()
	{
	}

	public override ChrStateCtrl	GetStateCtrl()
	{
		return	m_stateCtrl;
	}

	public override ChrAttackCtrl	GetAttackCtrl()
	{
		return	m_attackCtrl;
	}
}
