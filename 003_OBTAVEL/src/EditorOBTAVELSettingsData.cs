/*
 * A ScriptableObject type declaring no fields or methods of its own.
 */
using UnityEngine;

namespace OBTAVEL
{
    public class EditorOBTAVELSettingsData : ScriptableObject
    {
    }
}
