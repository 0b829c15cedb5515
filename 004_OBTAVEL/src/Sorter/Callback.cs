/*
 * Declares Sorter's callback type, a delegate with no arguments or result.
 */
namespace Sorter
{
    public delegate void Callback();
}
