/*
 * Declares HotKeyEventHandler, a delegate type with no parameters and no result.
 */
namespace PosCashier
{
    public delegate void HotKeyEventHandler();
}
