public enum DetailType
{
    bottom,
    trunk,
    hood,
    roof,
    door,
}
