/// <summary>
/// Shared battle totals that concrete record types extend.
/// </summary>
public abstract class CentralBattleRecordData
{
	public int battle_count;

	public int kill_count;

	public int dead_count;

	public int point;

	public float sum_seconds;

	public int disconnect_count;
}
