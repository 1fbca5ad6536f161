/*
 * A simple DTM control used as a button that can be enabled or disabled.
 */
using BelneVel.Dtms.Base.Interfaces;

namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    public interface IDtmButton : IDtmSimpleControl
    {
        bool Enabled { get; set; }
    }
}
