/*
 * Content change event plus methods to start and end listening.
 */
using System;

namespace LanviTix.FieldBus.Interfaces
{
    public interface IContentChanged
    {
        event EventHandler ContentChanged;

        void EndListening();

        void StartListening();
    }
}
