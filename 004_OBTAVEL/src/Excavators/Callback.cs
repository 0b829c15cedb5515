namespace Excavators
{
    public delegate void Callback();
}
