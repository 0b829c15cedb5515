/*
 * Holds wiresType, whose only value, redWires, is therefore its default (0).
 */
namespace Workshop
{
    public enum wiresType
    {
        redWires,
    }
}
