/*
 * Declares Porter's callback type, a delegate with no arguments or result.
 */
namespace Porter
{
    public delegate void Callback();
}
