/*
 * KRL signal variable with a direction flag, an analog flag, an index, a linked KrlSignalClass in
 * To, and a defined flag. SetValues takes the type, the direction and a start index, and
 * optionally an end index.
 */
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
    public interface IKrlSignal: IKrlVariable
    {
        bool In { get; set; }

        bool Analog { get; set; }

        int Index { get; set; }

        KrlSignalClass To { get; set; }

        bool IsDefined { get; set; }
         void SetValues(SignalType signalType, SignalDirection signalDirection, int startIndex);
         void SetValues(SignalType signalType, SignalDirection signalDirection, int startIndex, int endIndex);
    }
}
