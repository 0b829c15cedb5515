/*
 * Names the events AnalyticsManager.LogEvent writes; LEVEL_OPEN is the only one.
 */
namespace OBTAVEL
{
    public enum AnalyticsEvents
    {
        LEVEL_OPEN,
    }
}
