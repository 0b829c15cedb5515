/*
 * Declares Sculpture's callback type, a delegate with no arguments or result.
 */
namespace Sculpture
{
    public delegate void CallBack();
}
