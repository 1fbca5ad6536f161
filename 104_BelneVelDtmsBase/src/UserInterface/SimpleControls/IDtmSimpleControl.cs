/*
 * A DTM control that exposes its right edge, Right, as an integer.
 */
namespace BelneVel.Dtms.Base.UserInterface.SimpleControls
{
    public interface IDtmSimpleControl : IDtmControl
    {
        int Right { get; }
    }
}
