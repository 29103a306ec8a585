/// <summary>
/// The race's phase: idle before the start, running, or paused.
/// </summary>
public enum RaceState
{
    Idle,
    Started,
    Paused
}
