/*
 * A boolean DTM control with a Value property, a SetValue method and an Enabled switch.
 */
namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    public interface IDtmCheckBox : IDtmControl
    {
        bool Value { get; set; }

        bool Enabled { get; set; }

        void SetValue(bool value);
    }
}
