/*
 * Keeps an IKrlSource per file path, with registration and unregistration, default and active
 * source lookup, and an event for changes of the active source.
 */
using System;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlModelSourceManager
    {
        event EventHandler<ActiveSourceChangedEventArgs> ActiveSourceChanged;

        IKrlSource GetDefaultSource(string filePath);

        IKrlSource GetActiveSource(string filePath);

        void RegisterSource(string filePath, IKrlSource source);

        IKrlSource UnregisterSource(string filePath);
    }
}
