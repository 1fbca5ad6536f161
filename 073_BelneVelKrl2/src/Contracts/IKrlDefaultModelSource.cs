/*
 * Supplies an IKrlSource for each file path and raises Changed with DefaultSourceChangedEventArgs.
 */
using System;

namespace BelneVel.Krl2.Contracts
{
    public interface IKrlDefaultModelSource
    {
        event EventHandler<DefaultSourceChangedEventArgs> Changed;

        IKrlSource GetSource(string filePath);
    }
}
