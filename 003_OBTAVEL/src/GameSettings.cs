using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The player's sound settings, kept in PlayerPrefs; sounds are on at full volume until set.
    /// </summary>
    public static class GameSettings
    {
        public static float GetSoundsVol()
        {
            return PlayerPrefs.GetFloat("SoundsVol", 1f);
        }

        public static bool IsSoundsEnabled()
        {
            return PlayerPrefs.GetInt("SoundsEnabled", 1) == 1;
        }
    }
}
