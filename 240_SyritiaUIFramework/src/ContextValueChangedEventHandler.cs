/*
 * Declares the handler signature for a context's value-change notification.
 */
namespace Syritia.UIFramework
{
    public delegate void ContextValueChangedEventHandler(object sender, ContextValueChangedEventArgs e);
}
