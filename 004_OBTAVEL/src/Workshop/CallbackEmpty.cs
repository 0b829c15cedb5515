/*
 * Declares Workshop's void callback type that takes no arguments, beside its string Callback.
 */
namespace Workshop
{
    public delegate void CallbackEmpty();
}
