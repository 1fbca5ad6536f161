/*
 * Declares input and output bits as BitArrays, with change events; only Output has a setter.
 */
using System.Collections;

namespace BelneVel.KRCModel.Robot.IO
{
    public delegate void IOChangedEventHandler(object sender, IOChangedEventArgs ea);

    public interface IIO
    {
        event IOChangedEventHandler InputChanged;
        event IOChangedEventHandler OutputChanged;

        BitArray Input { get; }

        BitArray Output { get; set; }
    }
}
