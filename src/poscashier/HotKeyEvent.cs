/*
 * Declares a parameterless, void callback signature for hot key events.
 */
namespace poscashier
{
    public delegate void HotKeyEventHandler();
}
