using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// On a toggle made by CanvasConstructor.AddToggle: the toggle's label, handed to its handler.
    /// </summary>
    public class ChangeToggle : MonoBehaviour
    {
        public Text label;
    }
}
