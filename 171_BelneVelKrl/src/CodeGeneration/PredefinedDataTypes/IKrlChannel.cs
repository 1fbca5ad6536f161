/*
 * KRL channel variable that pairs a predefined channel name with a KrlVariableBaseClass variable.
 */
using BelneVel.Krl.CodeGeneration.KrlDataTypes;

namespace BelneVel.Krl.CodeGeneration.PredefinedDataTypes
{
     public interface IKrlChannel : IKrlVariable
    {
        string PredefinedChannelName { get; set; }

        KrlVariableBaseClass Variable { get; set; }
    }
}
