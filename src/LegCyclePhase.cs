/// <summary>
/// Four leg cycle phases in declaration order: Stance 0, Lift 1, Flight 2, Land 3.
/// </summary>
public enum LegCyclePhase
{
	Stance,
	Lift,
	Flight,
	Land
}
