/*
 * A simple control whose checked state can only be read through this interface.
 */
namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    public interface IDtmSimpleCheckBox : IDtmSimpleControl
    {
        bool Checked { get; }
    }
}
