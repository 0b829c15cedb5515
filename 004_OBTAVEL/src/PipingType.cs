/// <summary>
/// Names five piece kinds: pipe, angle, triangle, cross and start_end.
/// </summary>
public enum PipingType
{
    pipe,
    angle,
    triangle,
    cross,
    start_end,
}
