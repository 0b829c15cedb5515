public enum HideDirectionUIElement
{
    Top,
    Left,
    Right,
}
