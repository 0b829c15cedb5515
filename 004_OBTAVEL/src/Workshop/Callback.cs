/*
 * Declares Workshop's void callback type, which receives one colour as a string.
 */
namespace Workshop
{
    public delegate void Callback(string colour);
}
