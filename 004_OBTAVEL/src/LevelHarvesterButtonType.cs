public enum LevelHarvesterButtonType
{
    Left,
    Right,
    Seed,
    Saw,
}
