namespace Garage
{
    public delegate void Callback();
}
