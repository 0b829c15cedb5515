namespace Harvester
{
    public delegate void CallbackParam(LevelHarvesterButtonType type);
}
