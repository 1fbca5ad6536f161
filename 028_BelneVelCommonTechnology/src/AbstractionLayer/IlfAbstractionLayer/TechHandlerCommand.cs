/*
 * Wraps a TechHandler2 Command for ITechHandlerCommand. Id and ResourceKey read and write the
 * wrapped command directly, so replacing InternalCommand makes both follow the new command.
 */
using BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer.Interfaces;
using BelneVel.Common.Technology.TechHandler2;

namespace BelneVel.Common.Technology.AbstractionLayer.IlfAbstractionLayer
{
    public class TechHandlerCommand : ITechHandlerCommand
    {
        public TechHandlerCommand(Command command)
        {
            InternalCommand = command;
        }

        public string Id
        {
            get
            {
                return InternalCommand.Id;
            }
            set
            {
                InternalCommand.Id = value;
            }
        }

        public Command InternalCommand
        {
            get;
            set;
        }
    
        public string ResourceKey
        {
            get
            {
                return InternalCommand.ResourceKey;
            }
            set
            {
                InternalCommand.ResourceKey = value;
            }
        }
    }
}
