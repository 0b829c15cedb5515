namespace OBTAVEL
{
    /// <summary>
    /// The project's settings, read and tuned at run time.
    /// </summary>
    public static class OBTAVELSettings
    {
        public static readonly OBTAVELSettingsData settings = new OBTAVELSettingsData();

        /// <summary>
        /// Set from the QA panel to open every level.
        /// </summary>
        public static bool isUnlockedProgress { get; set; }
    }
}
