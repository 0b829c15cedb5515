namespace Languages
{
    /// <summary>
    /// The game's languages; flag sprites and resource folders are named after them. Default is none.
    /// </summary>
    public enum Language
    {
        Default,
        English,
        Russian
    }
}
