/// <summary>
/// The map's levels; the values 0..8 are the indices of the map's icons, the warehouse first.
/// Names are PlayerPrefs keys.
/// </summary>
public enum Levels
{
    LevelSclad,
    LevelHarvester,
    LevelPorters,
    LevelExcavators,
    LevelSawmil,
    LevelWelding,
    LevelSorter,
    LevelShipment,
    LevelSculpture,
}
