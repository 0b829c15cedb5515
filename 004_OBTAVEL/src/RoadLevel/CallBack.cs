/*
 * Declares RoadLevel's callback type, a delegate with no arguments or result.
 */
namespace RoadLevel
{
    public delegate void CallBack();
}
