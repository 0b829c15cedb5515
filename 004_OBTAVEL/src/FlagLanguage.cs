using System;
using UnityEngine;

/// <summary>
/// The material that the map's flags wear in a language.
/// </summary>
[Serializable]
public class FlagLanguage
{
    public Languages.Language language;
    public Material material;
}
