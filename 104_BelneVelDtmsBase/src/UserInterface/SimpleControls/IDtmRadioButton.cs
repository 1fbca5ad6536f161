/*
 * A DTM control with a boolean value and an Enabled switch.
 */
namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    public interface IDtmRadioButton : IDtmControl
    {
        bool Enabled { get; set; }
        bool Value { get; set; }
    }
}
