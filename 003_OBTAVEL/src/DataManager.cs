using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// Holds a dialogue's voice line by name.
    /// </summary>
    public class DataManager : MonoBehaviour
    {
        public string phrase;

        /// <summary>
        /// The line in the current language.
        /// </summary>
        public AudioClip GetPhrase()
        {
            return LocalizationManager.GetSound(phrase);
        }
    }
}
