/// <summary>
/// A two-valued enum: water is 0 and oil is 1, by declaration order.
/// </summary>
public enum WaterOil
{
    water,
    oil,
}
