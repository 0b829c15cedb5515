namespace LevelParting
{
    public delegate void Callback();
}
