/*
 * A DTM control with a string value that can be enabled or disabled.
 */
namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    public interface IDtmLabel : IDtmControl
    {
        bool Enabled { get; set; }

        string Value { get; set; }
    }
}
