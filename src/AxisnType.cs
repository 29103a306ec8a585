/// <summary>
/// Names the three coordinate axes, one member for each.
/// </summary>
public enum AxisnType
{
    x,
    y,
    z
}
