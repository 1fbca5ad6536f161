/*
 * Adapts a TechHandler2 SoftKeyBar to ISoftkeyBar by forwarding command placement, removal, enable
 * state and showing to the wrapped bar, which InternalSoftKeyBar also exposes.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class SoftkeyBar : ISoftkeyBar
    {
        private readonly SoftKeyBar softKeyBar;

        public SoftkeyBar(SoftKeyBar softKeyBar)
        {
            this.softKeyBar = softKeyBar;
        }

        public SoftKeyBar InternalSoftKeyBar => softKeyBar;

        public void RemoveCommand(int commandIndex)
        {
            softKeyBar.RemoveCommandAt(commandIndex);
        }

        public void SetCommand(ITechHandlerCommand command, int commandIndex)
        {
            // The internal SetCommandAt takes the index first, then the wrapped Command, and true
            // as its third argument.
            softKeyBar.SetCommandAt(commandIndex, command.InternalCommand, true);
        }

        public void SetSoftKeyEnableStateAt(int index, bool enabled)
        {
            softKeyBar.SetSoftKeyEnabled(index, enabled);
        }

        public void Show()
        {
            softKeyBar.Show();
        }

    }
}
