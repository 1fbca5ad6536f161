/*
 * Raises an event, with plain EventArgs, when a collection of properties changes.
 */
namespace LanviTix.Properties
{
    using System;

    public interface INotifyPropertyCollectionChanged
    {
        event EventHandler PropertyCollectionChanged;
    }
}
