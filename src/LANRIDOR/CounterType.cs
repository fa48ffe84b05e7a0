namespace LANRIDOR
{
	/// <summary>
	/// Which counter a CounterUpdater shows.
	/// </summary>
	public enum CounterType
	{
		Scores,
		Crystals,
		Xp
	}
}
