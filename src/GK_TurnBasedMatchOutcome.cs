/// <summary>
/// Outcome of a turn-based match for a participant, from quitting to placings.
/// </summary>
public enum GK_TurnBasedMatchOutcome
{
	None,
	Quit,
	Won,
	Lost,
	Tied,
	TimeExpired,
	First,
	Second,
	Third,
	Fourth
}
