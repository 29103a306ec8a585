public enum RaceState
{
    Idle,
    Started
}
