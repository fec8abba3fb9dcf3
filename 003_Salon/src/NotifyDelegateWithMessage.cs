/*
 * Callback signature for handing one text message to subscribed handlers.
 */
namespace Salon
{
    public delegate void NotifyDelegateWithMessage(string message);
}
