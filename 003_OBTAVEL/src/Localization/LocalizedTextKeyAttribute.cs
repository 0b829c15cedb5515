using System;

namespace OBTAVEL.Localization
{
    /// <summary>
    /// Marks a string field that holds a key of the localized texts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizedTextKeyAttribute : Attribute
    {
    }
}
