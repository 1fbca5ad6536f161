/*
 * Event data that carries one field bus provider factory, set in the constructor and exposed
 * read-only to handlers.
 */
using System;
using LanviTix.FieldBus.Interfaces;

namespace LanviTix.FieldBus.UI.IoMapping.ViewModel
{
    public class FieldBusProviderFactoryEventArgs : EventArgs
    {
        public FieldBusProviderFactoryEventArgs(IFieldBusProviderFactory fieldBusProviderFactory)
        {
            FieldBusProviderFactory = fieldBusProviderFactory;
        }

        public IFieldBusProviderFactory FieldBusProviderFactory { get; }
    }
}
