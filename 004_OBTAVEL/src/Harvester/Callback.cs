namespace Harvester
{
    public delegate void Callback();
}
