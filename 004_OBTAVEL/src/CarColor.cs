/// <summary>
/// Car paint; the name completes a car skin's name ("Car1Red").
/// </summary>
public enum CarColor
{
    Red,
    Yellow,
    Green,
    Orange,
    Purple,
    Grey,
    Blue,
    White,
}
