/*
 * A softkey bar whose commands are placed and removed by index, with an enable state for each key.
 * InternalSoftKeyBar exposes the underlying SoftKeyBar object.
 */
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces
{
    public interface ISoftkeyBar
    {
        SoftKeyBar InternalSoftKeyBar { get; }

        void RemoveCommand(int commandIndex);

        void SetCommand(ITechHandlerCommand command, int commandIndex);

        void SetSoftKeyEnableStateAt(int index, bool enabled);

        void Show();
    }
}
